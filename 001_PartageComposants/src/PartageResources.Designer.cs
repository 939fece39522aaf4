namespace Partage.Composants {
    using System;
    
    
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public class PartageResources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal PartageResources() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Partage.Composants.PartageResources", typeof(PartageResources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        public static string AdresseEmail {
            get {
                return ResourceManager.GetString("AdresseEmail", resourceCulture);
            }
        }
        
        public static string AffectationUtilisateurFonction {
            get {
                return ResourceManager.GetString("AffectationUtilisateurFonction", resourceCulture);
            }
        }
        
        public static string AffectationUtilisateurFonctionErreur {
            get {
                return ResourceManager.GetString("AffectationUtilisateurFonctionErreur", resourceCulture);
            }
        }
        
        public static string AffectationUtilisateurService {
            get {
                return ResourceManager.GetString("AffectationUtilisateurService", resourceCulture);
            }
        }
        
        public static string AffectationUtilisateurServiceErreur {
            get {
                return ResourceManager.GetString("AffectationUtilisateurServiceErreur", resourceCulture);
            }
        }
        
        public static string AffichageCetificatsCache {
            get {
                return ResourceManager.GetString("AffichageCetificatsCache", resourceCulture);
            }
        }
        
        public static string AfficherPleinEcran {
            get {
                return ResourceManager.GetString("AfficherPleinEcran", resourceCulture);
            }
        }
        
        public static string AfficherRevoque {
            get {
                return ResourceManager.GetString("AfficherRevoque", resourceCulture);
            }
        }
        
        public static string Agrandir {
            get {
                return ResourceManager.GetString("Agrandir", resourceCulture);
            }
        }
        
        public static string AltAvatarRedacteur {
            get {
                return ResourceManager.GetString("AltAvatarRedacteur", resourceCulture);
            }
        }
        
        public static string AltAvatarReferent {
            get {
                return ResourceManager.GetString("AltAvatarReferent", resourceCulture);
            }
        }
        
        public static string Annuler {
            get {
                return ResourceManager.GetString("Annuler", resourceCulture);
            }
        }
        
        public static string Apercu {
            get {
                return ResourceManager.GetString("Apercu", resourceCulture);
            }
        }
        
        public static string AucunApercu {
            get {
                return ResourceManager.GetString("AucunApercu", resourceCulture);
            }
        }
        
        public static string AucunDossier {
            get {
                return ResourceManager.GetString("AucunDossier", resourceCulture);
            }
        }
        
        public static string AucunDossierSelectionne {
            get {
                return ResourceManager.GetString("AucunDossierSelectionne", resourceCulture);
            }
        }
        
        public static string Avertissement {
            get {
                return ResourceManager.GetString("Avertissement", resourceCulture);
            }
        }
        
        public static string CertificatSelectionAnnule {
            get {
                return ResourceManager.GetString("CertificatSelectionAnnule", resourceCulture);
            }
        }
        
        public static string CertificatSelectionTitre {
            get {
                return ResourceManager.GetString("CertificatSelectionTitre", resourceCulture);
            }
        }
        
        public static string ChargementEnCours {
            get {
                return ResourceManager.GetString("ChargementEnCours", resourceCulture);
            }
        }
        
        public static string ChargementLocaux {
            get {
                return ResourceManager.GetString("ChargementLocaux", resourceCulture);
            }
        }
        
        public static string ChargementLogiciel {
            get {
                return ResourceManager.GetString("ChargementLogiciel", resourceCulture);
            }
        }
        
        public static string Charger {
            get {
                return ResourceManager.GetString("Charger", resourceCulture);
            }
        }
        
        public static string ChargerDocuments {
            get {
                return ResourceManager.GetString("ChargerDocuments", resourceCulture);
            }
        }
        
        public static string Checkbox {
            get {
                return ResourceManager.GetString("Checkbox", resourceCulture);
            }
        }
        
        public static string Circuits {
            get {
                return ResourceManager.GetString("Circuits", resourceCulture);
            }
        }
        
        public static string ConfirmationDeplacementFonction {
            get {
                return ResourceManager.GetString("ConfirmationDeplacementFonction", resourceCulture);
            }
        }
        
        public static string ConfirmationDossierASigner {
            get {
                return ResourceManager.GetString("ConfirmationDossierASigner", resourceCulture);
            }
        }
        
        public static string ConfirmationDossierAViser {
            get {
                return ResourceManager.GetString("ConfirmationDossierAViser", resourceCulture);
            }
        }
        
        public static string ConfirmationDossierRefuse {
            get {
                return ResourceManager.GetString("ConfirmationDossierRefuse", resourceCulture);
            }
        }
        
        public static string ConfirmationDossiersASigner {
            get {
                return ResourceManager.GetString("ConfirmationDossiersASigner", resourceCulture);
            }
        }
        
        public static string ConfirmationDossiersAViser {
            get {
                return ResourceManager.GetString("ConfirmationDossiersAViser", resourceCulture);
            }
        }
        
        public static string ConfirmationDossiersRefuses {
            get {
                return ResourceManager.GetString("ConfirmationDossiersRefuses", resourceCulture);
            }
        }
        
        public static string ConfirmationSuppressionCertificats {
            get {
                return ResourceManager.GetString("ConfirmationSuppressionCertificats", resourceCulture);
            }
        }
        
        public static string ConfirmationSuppressionFonction {
            get {
                return ResourceManager.GetString("ConfirmationSuppressionFonction", resourceCulture);
            }
        }
        
        public static string ConfirmationSuppressionHote {
            get {
                return ResourceManager.GetString("ConfirmationSuppressionHote", resourceCulture);
            }
        }
        
        public static string ConfirmationSuppressionProfil {
            get {
                return ResourceManager.GetString("ConfirmationSuppressionProfil", resourceCulture);
            }
        }
        
        public static string ConfirmationSuppressionService {
            get {
                return ResourceManager.GetString("ConfirmationSuppressionService", resourceCulture);
            }
        }
        
        public static string ConfirmationSuppressionUtilisateurService {
            get {
                return ResourceManager.GetString("ConfirmationSuppressionUtilisateurService", resourceCulture);
            }
        }
        
        public static string Copier {
            get {
                return ResourceManager.GetString("Copier", resourceCulture);
            }
        }
        
        public static string CreeLe {
            get {
                return ResourceManager.GetString("CreeLe", resourceCulture);
            }
        }
        
        public static string Creer {
            get {
                return ResourceManager.GetString("Creer", resourceCulture);
            }
        }
        
        public static string CriteresRecherche {
            get {
                return ResourceManager.GetString("CriteresRecherche", resourceCulture);
            }
        }
        
        public static string CsvFile {
            get {
                return ResourceManager.GetString("CsvFile", resourceCulture);
            }
        }
        
        public static string DateCreation {
            get {
                return ResourceManager.GetString("DateCreation", resourceCulture);
            }
        }
        
        public static string DateInvalide {
            get {
                return ResourceManager.GetString("DateInvalide", resourceCulture);
            }
        }
        
        public static string DelivreA {
            get {
                return ResourceManager.GetString("DelivreA", resourceCulture);
            }
        }
        
        public static string DelivrePar {
            get {
                return ResourceManager.GetString("DelivrePar", resourceCulture);
            }
        }
        
        public static string DiagrammeCirculaire {
            get {
                return ResourceManager.GetString("DiagrammeCirculaire", resourceCulture);
            }
        }
        
        public static string Documents {
            get {
                return ResourceManager.GetString("Documents", resourceCulture);
            }
        }
        
        public static string DossierCopie {
            get {
                return ResourceManager.GetString("DossierCopie", resourceCulture);
            }
        }
        
        public static string DossierPrecedent {
            get {
                return ResourceManager.GetString("DossierPrecedent", resourceCulture);
            }
        }
        
        public static string DossiersCopies {
            get {
                return ResourceManager.GetString("DossiersCopies", resourceCulture);
            }
        }
        
        public static string DossiersSelectionnes {
            get {
                return ResourceManager.GetString("DossiersSelectionnes", resourceCulture);
            }
        }
        
        public static string DossiersSupprimesSucces {
            get {
                return ResourceManager.GetString("DossiersSupprimesSucces", resourceCulture);
            }
        }
        
        public static string DossierSuivant {
            get {
                return ResourceManager.GetString("DossierSuivant", resourceCulture);
            }
        }
        
        public static string DossierSupprimeSucces {
            get {
                return ResourceManager.GetString("DossierSupprimeSucces", resourceCulture);
            }
        }
        
        public static string Duree {
            get {
                return ResourceManager.GetString("Duree", resourceCulture);
            }
        }
        
        public static string Dynamique {
            get {
                return ResourceManager.GetString("Dynamique", resourceCulture);
            }
        }
        
        public static string Enregistrer {
            get {
                return ResourceManager.GetString("Enregistrer", resourceCulture);
            }
        }
        
        public static string ErreurAuthentificationParCertificat {
            get {
                return ResourceManager.GetString("ErreurAuthentificationParCertificat", resourceCulture);
            }
        }
        
        public static string ErreurFichierNull {
            get {
                return ResourceManager.GetString("ErreurFichierNull", resourceCulture);
            }
        }
        
        public static string ErreurServeur {
            get {
                return ResourceManager.GetString("ErreurServeur", resourceCulture);
            }
        }
        
        public static string ErreurSuppressionUtilisateurService {
            get {
                return ResourceManager.GetString("ErreurSuppressionUtilisateurService", resourceCulture);
            }
        }
        
        public static string Etat {
            get {
                return ResourceManager.GetString("Etat", resourceCulture);
            }
        }
        
        public static string EtatDossier {
            get {
                return ResourceManager.GetString("EtatDossier", resourceCulture);
            }
        }
        
        public static string EtesVousSur {
            get {
                return ResourceManager.GetString("EtesVousSur", resourceCulture);
            }
        }
        
        public static string EtesVousSurFem {
            get {
                return ResourceManager.GetString("EtesVousSurFem", resourceCulture);
            }
        }
        
        public static string ExpireLe {
            get {
                return ResourceManager.GetString("ExpireLe", resourceCulture);
            }
        }
        
        public static string Exporter {
            get {
                return ResourceManager.GetString("Exporter", resourceCulture);
            }
        }
        
        public static string Fermer {
            get {
                return ResourceManager.GetString("Fermer", resourceCulture);
            }
        }
        
        public static string FiltreCertificats {
            get {
                return ResourceManager.GetString("FiltreCertificats", resourceCulture);
            }
        }
        
        public static string Fonctions {
            get {
                return ResourceManager.GetString("Fonctions", resourceCulture);
            }
        }
        
        public static string HelperDateJours {
            get {
                return ResourceManager.GetString("HelperDateJours", resourceCulture);
            }
        }
        
        public static string HelperDateMois {
            get {
                return ResourceManager.GetString("HelperDateMois", resourceCulture);
            }
        }
        
        public static string HelperDateSemaineCaldendaire {
            get {
                return ResourceManager.GetString("HelperDateSemaineCaldendaire", resourceCulture);
            }
        }
        
        public static string HelperDateSemaines {
            get {
                return ResourceManager.GetString("HelperDateSemaines", resourceCulture);
            }
        }
        
        public static string IconeTooltipPieceJointe {
            get {
                return ResourceManager.GetString("IconeTooltipPieceJointe", resourceCulture);
            }
        }
        
        public static string IconeTooltipPiecesJointes {
            get {
                return ResourceManager.GetString("IconeTooltipPiecesJointes", resourceCulture);
            }
        }
        
        public static string IconFile {
            get {
                return ResourceManager.GetString("IconFile", resourceCulture);
            }
        }
        
        public static string IconFile_alt {
            get {
                return ResourceManager.GetString("IconFile_alt", resourceCulture);
            }
        }
        
        public static string IconHexagon {
            get {
                return ResourceManager.GetString("IconHexagon", resourceCulture);
            }
        }
        
        public static string IconLine {
            get {
                return ResourceManager.GetString("IconLine", resourceCulture);
            }
        }
        
        public static string IconParapheurGris {
            get {
                return ResourceManager.GetString("IconParapheurGris", resourceCulture);
            }
        }
        
        public static string IconSpinner {
            get {
                return ResourceManager.GetString("IconSpinner", resourceCulture);
            }
        }
        
        public static string Identifiant {
            get {
                return ResourceManager.GetString("Identifiant", resourceCulture);
            }
        }
        
        public static string Importer {
            get {
                return ResourceManager.GetString("Importer", resourceCulture);
            }
        }
        
        public static string Informations {
            get {
                return ResourceManager.GetString("Informations", resourceCulture);
            }
        }
        
        public static string Jours {
            get {
                return ResourceManager.GetString("Jours", resourceCulture);
            }
        }
        
        public static string JsonFile {
            get {
                return ResourceManager.GetString("JsonFile", resourceCulture);
            }
        }
        
        public static string LabelNomProfil {
            get {
                return ResourceManager.GetString("LabelNomProfil", resourceCulture);
            }
        }
        
        public static string Libelle {
            get {
                return ResourceManager.GetString("Libelle", resourceCulture);
            }
        }
        
        public static string LibelleDragAndDrop {
            get {
                return ResourceManager.GetString("LibelleDragAndDrop", resourceCulture);
            }
        }
        
        public static string LibelleDragAndDropMultiple {
            get {
                return ResourceManager.GetString("LibelleDragAndDropMultiple", resourceCulture);
            }
        }
        
        public static string Local {
            get {
                return ResourceManager.GetString("Local", resourceCulture);
            }
        }
        
        public static string Locaux {
            get {
                return ResourceManager.GetString("Locaux", resourceCulture);
            }
        }
        
        public static string Logiciel {
            get {
                return ResourceManager.GetString("Logiciel", resourceCulture);
            }
        }
        
        public static string Logiciels {
            get {
                return ResourceManager.GetString("Logiciels", resourceCulture);
            }
        }
        
        public static string Matiere {
            get {
                return ResourceManager.GetString("Matiere", resourceCulture);
            }
        }
        
        public static string MesDocuments {
            get {
                return ResourceManager.GetString("MesDocuments", resourceCulture);
            }
        }
        
        public static string MessageHistoriqueTableauVide {
            get {
                return ResourceManager.GetString("MessageHistoriqueTableauVide", resourceCulture);
            }
        }
        
        public static string MisAJourLe {
            get {
                return ResourceManager.GetString("MisAJourLe", resourceCulture);
            }
        }
        
        public static string Modifier {
            get {
                return ResourceManager.GetString("Modifier", resourceCulture);
            }
        }
        
        public static string Mois {
            get {
                return ResourceManager.GetString("Mois", resourceCulture);
            }
        }
        
        public static string Nature {
            get {
                return ResourceManager.GetString("Nature", resourceCulture);
            }
        }
        
        public static string Natures {
            get {
                return ResourceManager.GetString("Natures", resourceCulture);
            }
        }
        
        public static string NePlusAfficher {
            get {
                return ResourceManager.GetString("NePlusAfficher", resourceCulture);
            }
        }
        
        public static string Nom {
            get {
                return ResourceManager.GetString("Nom", resourceCulture);
            }
        }
        
        public static string NomConvivial {
            get {
                return ResourceManager.GetString("NomConvivial", resourceCulture);
            }
        }
        
        public static string NomDialogRenommageProfilRecherche {
            get {
                return ResourceManager.GetString("NomDialogRenommageProfilRecherche", resourceCulture);
            }
        }
        
        public static string NomDossier {
            get {
                return ResourceManager.GetString("NomDossier", resourceCulture);
            }
        }
        
        public static string NomDuDossier {
            get {
                return ResourceManager.GetString("NomDuDossier", resourceCulture);
            }
        }
        
        public static string Non {
            get {
                return ResourceManager.GetString("Non", resourceCulture);
            }
        }
        
        public static string NouveauProfil {
            get {
                return ResourceManager.GetString("NouveauProfil", resourceCulture);
            }
        }
        
        public static string NumeroActe {
            get {
                return ResourceManager.GetString("NumeroActe", resourceCulture);
            }
        }
        
        public static string NumeroSerie {
            get {
                return ResourceManager.GetString("NumeroSerie", resourceCulture);
            }
        }
        
        public static string Oui {
            get {
                return ResourceManager.GetString("Oui", resourceCulture);
            }
        }
        
        public static string Periode {
            get {
                return ResourceManager.GetString("Periode", resourceCulture);
            }
        }
        
        public static string Precedent {
            get {
                return ResourceManager.GetString("Precedent", resourceCulture);
            }
        }
        
        public static string Prenom {
            get {
                return ResourceManager.GetString("Prenom", resourceCulture);
            }
        }
        
        public static string Preparer {
            get {
                return ResourceManager.GetString("Preparer", resourceCulture);
            }
        }
        
        public static string PreparerReinitialiser {
            get {
                return ResourceManager.GetString("PreparerReinitialiser", resourceCulture);
            }
        }
        
        public static string PreparerRetour {
            get {
                return ResourceManager.GetString("PreparerRetour", resourceCulture);
            }
        }
        
        public static string PreparerTerminer {
            get {
                return ResourceManager.GetString("PreparerTerminer", resourceCulture);
            }
        }
        
        public static string ProfilRecherche {
            get {
                return ResourceManager.GetString("ProfilRecherche", resourceCulture);
            }
        }
        
        public static string Recherche {
            get {
                return ResourceManager.GetString("Recherche", resourceCulture);
            }
        }
        
        public static string RechercheAvancee {
            get {
                return ResourceManager.GetString("RechercheAvancee", resourceCulture);
            }
        }
        
        public static string RechercheAvanceeSnackBarErreurNewProfil {
            get {
                return ResourceManager.GetString("RechercheAvanceeSnackBarErreurNewProfil", resourceCulture);
            }
        }
        
        public static string Rechercher {
            get {
                return ResourceManager.GetString("Rechercher", resourceCulture);
            }
        }
        
        public static string RechercheUtilisateur {
            get {
                return ResourceManager.GetString("RechercheUtilisateur", resourceCulture);
            }
        }
        
        public static string Redacteur {
            get {
                return ResourceManager.GetString("Redacteur", resourceCulture);
            }
        }
        
        public static string Redacteurs {
            get {
                return ResourceManager.GetString("Redacteurs", resourceCulture);
            }
        }
        
        public static string ReinitialiserProfil {
            get {
                return ResourceManager.GetString("ReinitialiserProfil", resourceCulture);
            }
        }
        
        public static string Remplacer {
            get {
                return ResourceManager.GetString("Remplacer", resourceCulture);
            }
        }
        
        public static string RenommerProfil {
            get {
                return ResourceManager.GetString("RenommerProfil", resourceCulture);
            }
        }
        
        public static string Roles {
            get {
                return ResourceManager.GetString("Roles", resourceCulture);
            }
        }
        
        public static string SaisieObligatoire {
            get {
                return ResourceManager.GetString("SaisieObligatoire", resourceCulture);
            }
        }
        
        public static string Sauvegarder {
            get {
                return ResourceManager.GetString("Sauvegarder", resourceCulture);
            }
        }
        
        public static string SauvegarderProfil {
            get {
                return ResourceManager.GetString("SauvegarderProfil", resourceCulture);
            }
        }
        
        public static string SelectFiltreEffectuerRecherchePersonnalisee {
            get {
                return ResourceManager.GetString("SelectFiltreEffectuerRecherchePersonnalisee", resourceCulture);
            }
        }
        
        public static string SelectFiltreSelectionRechercheAvancee {
            get {
                return ResourceManager.GetString("SelectFiltreSelectionRechercheAvancee", resourceCulture);
            }
        }
        
        public static string SelectionnerColonnes {
            get {
                return ResourceManager.GetString("SelectionnerColonnes", resourceCulture);
            }
        }
        
        public static string Semaines {
            get {
                return ResourceManager.GetString("Semaines", resourceCulture);
            }
        }
        
        public static string SemainesCalendaires {
            get {
                return ResourceManager.GetString("SemainesCalendaires", resourceCulture);
            }
        }
        
        public static string Services {
            get {
                return ResourceManager.GetString("Services", resourceCulture);
            }
        }
        
        public static string sign_deleg {
            get {
                return ResourceManager.GetString("sign_deleg", resourceCulture);
            }
        }
        
        public static string Statut {
            get {
                return ResourceManager.GetString("Statut", resourceCulture);
            }
        }
        
        public static string SuccessRenommageProfilRecherche {
            get {
                return ResourceManager.GetString("SuccessRenommageProfilRecherche", resourceCulture);
            }
        }
        
        public static string Suivant {
            get {
                return ResourceManager.GetString("Suivant", resourceCulture);
            }
        }
        
        public static string SuppressionDossier {
            get {
                return ResourceManager.GetString("SuppressionDossier", resourceCulture);
            }
        }
        
        public static string SuppressionDossierQuestion {
            get {
                return ResourceManager.GetString("SuppressionDossierQuestion", resourceCulture);
            }
        }
        
        public static string SuppressionDossiersQuestion {
            get {
                return ResourceManager.GetString("SuppressionDossiersQuestion", resourceCulture);
            }
        }
        
        public static string SuppressionUtilisateurServiceEffectuee {
            get {
                return ResourceManager.GetString("SuppressionUtilisateurServiceEffectuee", resourceCulture);
            }
        }
        
        public static string Supprimer {
            get {
                return ResourceManager.GetString("Supprimer", resourceCulture);
            }
        }
        
        public static string SupprimerProfil {
            get {
                return ResourceManager.GetString("SupprimerProfil", resourceCulture);
            }
        }
        
        public static string TableauDeBord {
            get {
                return ResourceManager.GetString("TableauDeBord", resourceCulture);
            }
        }
        
        public static string Taille {
            get {
                return ResourceManager.GetString("Taille", resourceCulture);
            }
        }
        
        public static string Telecharger {
            get {
                return ResourceManager.GetString("Telecharger", resourceCulture);
            }
        }
        
        public static string TelechargerDocument {
            get {
                return ResourceManager.GetString("TelechargerDocument", resourceCulture);
            }
        }
        
        public static string TelechargerLibelleFichier {
            get {
                return ResourceManager.GetString("TelechargerLibelleFichier", resourceCulture);
            }
        }
        
        public static string Telephone {
            get {
                return ResourceManager.GetString("Telephone", resourceCulture);
            }
        }
        
        public static string Temporalite {
            get {
                return ResourceManager.GetString("Temporalite", resourceCulture);
            }
        }
        
        public static string TexteAfficheTableauVide {
            get {
                return ResourceManager.GetString("TexteAfficheTableauVide", resourceCulture);
            }
        }
        
        public static string TitreRefuser {
            get {
                return ResourceManager.GetString("TitreRefuser", resourceCulture);
            }
        }
        
        public static string ToolTipDesactivationAffichageCetificatsCache {
            get {
                return ResourceManager.GetString("ToolTipDesactivationAffichageCetificatsCache", resourceCulture);
            }
        }
        
        public static string TooltipDossierPrecedent {
            get {
                return ResourceManager.GetString("TooltipDossierPrecedent", resourceCulture);
            }
        }
        
        public static string TooltipDossierSuivant {
            get {
                return ResourceManager.GetString("TooltipDossierSuivant", resourceCulture);
            }
        }
        
        public static string ToolTipNePlusAfficher {
            get {
                return ResourceManager.GetString("ToolTipNePlusAfficher", resourceCulture);
            }
        }
        
        public static string Tous {
            get {
                return ResourceManager.GetString("Tous", resourceCulture);
            }
        }
        
        public static string ToutSelectionner {
            get {
                return ResourceManager.GetString("ToutSelectionner", resourceCulture);
            }
        }
        
        public static string Transmettre {
            get {
                return ResourceManager.GetString("Transmettre", resourceCulture);
            }
        }
        
        public static string Type {
            get {
                return ResourceManager.GetString("Type", resourceCulture);
            }
        }
        
        public static string UniquementSignature {
            get {
                return ResourceManager.GetString("UniquementSignature", resourceCulture);
            }
        }
        
        public static string Valider {
            get {
                return ResourceManager.GetString("Valider", resourceCulture);
            }
        }
        
        public static string VeuillezAttendre {
            get {
                return ResourceManager.GetString("VeuillezAttendre", resourceCulture);
            }
        }
        
        public static string WebSocketIntrouvable {
            get {
                return ResourceManager.GetString("WebSocketIntrouvable", resourceCulture);
            }
        }
    }
}
