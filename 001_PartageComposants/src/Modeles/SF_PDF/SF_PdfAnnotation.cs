/*
 * Holds annotations per zero-based page index, written by Newtonsoft under "pdfAnnotation"; the
 * constructor adds one empty collection per page, so 3 pages give keys 0, 1 and 2. Clone copies
 * through a JSON round trip that leaves out the ignored page count.
 */
using Newtonsoft.Json;

namespace Partage.Composants.Modeles.SF_PDF;

public class SF_PdfAnnotation
{
	[JsonIgnore] public int NombreDePages { get; set; }
	[JsonProperty("pdfAnnotation")] public Dictionary<int, AnnotationCollection> PdfAnnotation { get; set; } = new Dictionary<int, AnnotationCollection>();

	public SF_PdfAnnotation(int nombreDePages)
	{
		NombreDePages = nombreDePages;
		PdfAnnotation = new Dictionary<int, AnnotationCollection>();
		for (var i = 0; i < NombreDePages; i++)
		{
			PdfAnnotation.Add(i, new AnnotationCollection());
		}
	}

	public SF_PdfAnnotation Clone()
	{
		return JsonConvert.DeserializeObject<SF_PdfAnnotation>(JsonConvert.SerializeObject(this))!;
	}
}
