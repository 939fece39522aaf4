/*
 * Account kinds stored as ints 0 to 3, from Normal to Desactive.
 */
namespace Partage.Helpers.Modeles
{
    public enum TypeCompte
    {
        Normal = 0,
        ProfilLdap = 1,
        SuperAdministrateur = 2,
        Desactive = 3
    }
}
