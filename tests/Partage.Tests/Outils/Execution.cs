// Les bibliothèques gardent des états statiques (caches des profils et des modules, taille de l'écran, port de
// l'assistant) : les tests s'exécutent l'un après l'autre
[assembly: CollectionBehavior(DisableTestParallelization = true)]
