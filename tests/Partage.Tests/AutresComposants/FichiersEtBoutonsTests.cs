/*
 * Renders the file drop zone and the icon button with bUnit and drives them as a user would:
 * uploading through the inner InputFile, dragging over the input, pressing keys and clicking. Both
 * components hand chosen files to Recevoir, which appends the file names to recus, so a test can
 * check what arrived and in what order. The other checks read the rendered markup: the accept and
 * multiple attributes, ids and accessible names built from the label, MudBlazor colour and variant
 * classes, and the JavaScript call that opens the file picker. xUnit creates a new test class
 * instance per test, so recus starts empty in each one.
 */
using Bunit;
using Microsoft.AspNetCore.Components.Forms;
using Partage.Composants;
using Partage.Tests.Outils;

namespace Partage.Tests.AutresComposants;

public class FichiersEtBoutonsTests : ContexteComposants
{
    public FichiersEtBoutonsTests(SocleWebFixture socleWeb) : base(socleWeb)
    {
    }

    /// <summary>
    /// Names of every file passed to a callback, in arrival order.
    /// </summary>
    private readonly List<string> recus = new();

    private void Recevoir(InputFileChangeEventArgs e) => recus.AddRange(e.GetMultipleFiles().Select(f => f.Name));

    /// <summary>
    /// Builds one upload entry per name, all with the same text content, since only the names are
    /// checked.
    /// </summary>
    private static InputFileContent[] Fichiers(params string[] noms) =>
        noms.Select(nom => InputFileContent.CreateFromText("contenu", nom)).ToArray();

    [Fact]
    public void La_zone_de_depot_transmet_les_fichiers_et_dit_s_il_en_accepte_plusieurs()
    {
        // Multiple selection is on and only .pdf is accepted; OnChange points at Recevoir.
        var cut = Render<DragAndDropFichiers>(p => p
            .Add(c => c.InputMultipleFile, true)
            .Add(c => c.FormatsAcceptes, ".pdf")
            .Add(c => c.OnChange, Recevoir));

        // UploadFiles raises the InputFile change event, which the zone forwards to OnChange.
        cut.FindComponent<InputFile>().UploadFiles(Fichiers("a.pdf", "b.pdf"));

        Assert.Equal(["a.pdf", "b.pdf"], recus);
        var entree = cut.Find("input[type=file]");
        Assert.Equal(".pdf", entree.GetAttribute("accept"));
        Assert.True(entree.HasAttribute("multiple"));
        // The help text follows the multiple flag: plural wording here, singular wording in the
        // default render below.
        Assert.Contains("des fichiers", cut.Find(".drag-drop-zone").TextContent);

        // A render with no parameters leaves multiple selection off.
        var unique = Render<DragAndDropFichiers>();
        Assert.False(unique.Find("input[type=file]").HasAttribute("multiple"));
        Assert.Contains("un fichier", unique.Find(".drag-drop-zone").TextContent);
        // Libelle replaces the text shown in the zone's typography element.
        Assert.Equal("Mon libellé", Render<DragAndDropFichiers>(p => p.Add(c => c.Libelle, "Mon libellé")).Find(".drag-drop-zone .mud-typography").TextContent);
    }

    [Fact]
    public void IconBouton_choisit_des_fichiers_au_clic_comme_au_clavier_et_garde_son_apparence()
    {
        var cut = Render<IconBouton>(p => p
            .Add(c => c.Libelle, "Déposer un fichier")
            .Add(c => c.IsInputFile, true)
            .Add(c => c.OnInputFileChange, Recevoir));

        // With IsInputFile set, the button hosts an InputFile whose change event reaches
        // OnInputFileChange.
        cut.FindComponent<InputFile>().UploadFiles(Fichiers("c.txt"));

        Assert.Equal(["c.txt"], recus);
        // The input's id is "browse-files-" followed by the button's own id, which is itself built
        // from the label as the id test below shows.
        Assert.Equal("browse-files-icon-bouton-deposer-un-fichier", cut.Find("input[type=file]").Id);
        // Un fichier choisi sans glisser-déposer ne change pas la variante du bouton
        Assert.Contains("mud-button-outlined", cut.Find("button").ClassName);

        // Glisser au-dessus met le bouton en relief, le quitter le rend tel quel
        cut.Find("input[type=file]").DragEnter();
        Assert.Contains("mud-button-filled", cut.Find("button").ClassName);
        // The on-drag class is added together with the filled variant while the drag lasts.
        Assert.Contains("on-drag", cut.Find("button").ClassName);
        cut.Find("input[type=file]").DragLeave();
        Assert.Contains("mud-button-outlined", cut.Find("button").ClassName);

        // On an input-file button, Enter does not click; it asks JavaScript to click the file
        // input by its id, which opens the picker.
        cut.Find("button").KeyDown("Enter");
        // VerifyInvoke fails unless clickOnElementById was called, and its only argument must be
        // the input's id.
        Assert.Equal("browse-files-icon-bouton-deposer-un-fichier", JSInterop.VerifyInvoke("clickOnElementById").Arguments.Single());
    }

    [Fact]
    public void IconBouton_prend_la_couleur_et_l_icone_de_son_type_sauf_couleur_imposee()
    {
        // Renders a fresh button for each call with the given Type and Color and returns its class
        // list.
        string Classes(IconBouton.TypeBouton type, MudBlazor.Color couleur = MudBlazor.Color.Default) =>
            Render<IconBouton>(p => p.Add(c => c.Libelle, "Action").Add(c => c.Type, type).Add(c => c.Color, couleur)).Find("button").ClassName;

        // The outlined variant is kept, and the colour suffix comes from the type: Succes gives
        // primary, Error gives error, Neutre gives surface.
        Assert.Contains("mud-button-outlined-primary", Classes(IconBouton.TypeBouton.Succes));
        Assert.Contains("mud-button-outlined-error", Classes(IconBouton.TypeBouton.Error));
        Assert.Contains("mud-button-outlined-surface", Classes(IconBouton.TypeBouton.Neutre));
        // A Color other than Default wins over the type's colour.
        Assert.Contains("mud-button-outlined-info", Classes(IconBouton.TypeBouton.Error, MudBlazor.Color.Info));

        // Bouton icône seule : l'icône du type, une coche pour Succes, une croix pour Error
        string Icone(IconBouton.TypeBouton type) =>
            Render<IconBouton>(p => p.Add(c => c.IsIcon, true).Add(c => c.Type, type)).Find("button svg").InnerHtml;

        // Each check matches a fragment of the SVG path rendered inside the icon-only button, not
        // the whole markup.
        Assert.Contains("M9 16.2L4.8 12", Icone(IconBouton.TypeBouton.Succes));
        Assert.Contains("M19 6.41L17.59 5", Icone(IconBouton.TypeBouton.Error));
    }

    [Fact]
    public void IconBouton_tire_son_id_et_son_nom_accessible_du_libelle_a_defaut()
    {
        // The id is "icon-bouton-" plus the label lowercased, with spaces turned into dashes and
        // accents dropped: "Nouveau Fichier Été" gives "icon-bouton-nouveau-fichier-ete". The
        // label also serves as aria-label.
        var bouton = Render<IconBouton>(p => p.Add(c => c.Libelle, "Nouveau Fichier Été")).Find("button");
        Assert.Equal("icon-bouton-nouveau-fichier-ete", bouton.Id);
        Assert.Equal("Nouveau Fichier Été", bouton.GetAttribute("aria-label"));

        // An explicit Id and AriaLabel override both derived values.
        bouton = Render<IconBouton>(p => p.Add(c => c.Libelle, "Trier").Add(c => c.Id, "tri").Add(c => c.AriaLabel, "Trier les dossiers")).Find("button");
        Assert.Equal("tri", bouton.Id);
        Assert.Equal("Trier les dossiers", bouton.GetAttribute("aria-label"));

        // Sans libellé ni nom : l'id généré sert de nom accessible
        Assert.Equal("icon-bouton-", Render<IconBouton>().Find("button").GetAttribute("aria-label"));
    }

    [Fact]
    public void IconBouton_laisse_Entree_au_clic_natif_du_bouton()
    {
        // Counts OnClick calls, so that a doubled action on Enter would show up as 2.
        var clics = 0;
        var cut = Render<IconBouton>(p => p.Add(c => c.Libelle, "Valider").Add(c => c.OnClick, () => clics++));

        // Le navigateur clique lui-même le bouton qui a le focus quand on appuie sur Entrée : la touche
        // ne doit pas lancer l'action une seconde fois
        cut.Find("button").KeyDown("Enter");
        // Enter alone must not run OnClick; the click that follows counts exactly once.
        Assert.Equal(0, clics);
        cut.Find("button").Click();
        Assert.Equal(1, clics);
    }
}
