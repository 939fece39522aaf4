namespace Partage.Composants.TableauDeBord.Modeles
{
    /// <summary>
    ///     Options d'un graphique
    /// </summary>
    public class Options : IOptionTableauDeBord
    {
        /// <summary>
        ///     Libellé non traduit
        /// </summary>
        public string? Libelle { get; set; }

        /// <summary>
        ///     Valeur
        /// </summary>
        public string? NomOption { get; set; }

        /// <summary>
        ///     Position
        /// </summary>
        public int Position { get; set; }

        /// <summary>
        ///     Mettre un type de diagramme pour cette option
        /// </summary>
        public bool DiagrammeCirculaire { get; set; }


        /// <summary>
        /// Sets the name, the label and the position; DiagrammeCirculaire keeps its default of
        /// false.
        /// </summary>
        public Options(string nomOption, string libelle, int position)
        {
            NomOption = nomOption;
            Libelle = libelle;
            Position = position;
        }

        /// <summary>
        /// Options nommées, à la première position ; OptionsHelper les crée ainsi
        /// </summary>
        public Options(string nomOption, string libelle) : this(nomOption, libelle, 0) { }

        /// <summary>
        /// Leaves every property unset, with nulls and zero, for callers that fill them in
        /// afterwards.
        /// </summary>
        public Options() { }
    }
}
