using AssistantPoste;
using Microsoft.AspNetCore.Builder;

namespace Partage.Tests.Outils;

/// <summary>
/// Le remplaçant de l'assistant du poste pour les tests qui dépendent de sa présence ou de sa version
/// </summary>
public static class AssistantPosteEssai
{
    /// <summary>
    /// Démarre le remplaçant de l'assistant sur le premier port libre de ceux que le client parcourt ; une version
    /// donnée remplace celle qu'attend le serveur
    /// </summary>
    public static async Task<WebApplication> Demarrer(string? version = null)
    {
        string? dossier = null;
        if (version != null)
        {
            dossier = Directory.CreateTempSubdirectory().FullName;
            File.Copy(Path.Combine(AppContext.BaseDirectory, "Donnees", "AssistantPoste", "certificats-poste.json"), Path.Combine(dossier, "certificats-poste.json"));
            File.WriteAllText(Path.Combine(dossier, "version-assistant.txt"), version);
        }

        for (var port = 9550; ; port++)
        {
            try
            {
                return await AssistantPosteFactice.DemarrerAsync(port, dossier);
            }
            catch (IOException) when (port < 9554)
            {
            }
        }
    }
}
