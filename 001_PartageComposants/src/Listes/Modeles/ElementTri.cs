namespace Partage.Composants.Listes.Modeles
{
    public class ElementTri
    {
        /// <summary>
        /// Nom du champ permettant de trier
        /// </summary>
        public string Nom { get; set; }

        public string Libelle { get; set; }

        /// <summary>
        /// Sort direction; defaults to ascending unless set to false.
        /// </summary>
        public bool EstCroissant { get; set; } = true;
    }
}
