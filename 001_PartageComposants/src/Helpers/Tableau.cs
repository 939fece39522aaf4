using Syncfusion.Blazor.Grids;


namespace Partage.Composants.Helpers
{
    public class Tableau
    {
        /// <summary>
        /// Each keystroke waits 500 ms before searching. Earlier calls are not cancelled, so every
        /// keystroke still runs its own search.
        /// </summary>
        public static async Task SearchKeyUp<T>(string text, SfGrid<T> grid)
        {
            if (grid == null) return;

            // Delais anti rebond
            await Task.Delay(500);

            // Mettre la recherche en minuscule afin de détecter le texte indépendamment de la casse
            text = text.ToLower();

            // Lancer la recherche dans la datagrid Syncfusion sur tout les champs
            await grid.SearchAsync(text);
        }
    }
}
