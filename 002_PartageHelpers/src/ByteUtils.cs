using System;
using System.Linq;

namespace Partage.Helpers
{
    /// <summary>
    /// Class utilitaire permettant des fonctions en rapport avec les arrays de byte
    /// </summary>
    public static class ByteUtils
    {
        /// <summary>
        /// Fonction pour vérifier si des bytes représentent un pdf
        /// </summary>
        /// <param name="bytes"></param>
        /// <returns></returns>
        public static bool IsPdf(this byte[] bytes) {
            if (bytes == null || bytes.Length < 4) {
                return false;
            }
            int endPos = Math.Min(bytes.Length, 1024) - 3;
            for (int i=0; i<endPos; i++) {
                if (bytes[i] == 0x25 && bytes[i+1] == 0x50 && bytes[i+2] == 0x44 && bytes[i+3] == 0x46) {
                    return true;
                }
            }
            return false;
        }
    }
}
