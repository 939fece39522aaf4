/*
 * Mirrors the selector and resize-handle settings of an annotation, mapped by Newtonsoft to
 * camelCase JSON names.
 */
using System.Collections.Generic;

using Newtonsoft.Json;

using Syncfusion.Blazor.PdfViewer;

namespace Partage.Composants.Modeles.SF_PDF
{
    public class AnnotationSelectorSettings
    {
        [JsonProperty("resizerBorderColor")]
        public string ResizerBorderColor { get; set; }

        [JsonProperty("resizerCursorType")]
        public object ResizerCursorType { get; set; }

        [JsonProperty("resizerFillColor")]
        public string ResizerFillColor { get; set; }

        [JsonProperty("resizerLocation")]
        public int ResizerLocation { get; set; }

        /// <summary>
        /// Defaults to the name of Syncfusion's AnnotationResizerShape.Square member. It is stored
        /// as text, not as the enum, so any string is accepted.
        /// </summary>
        [JsonProperty("resizerShape")]
        public string ResizerShape { get; set; } = AnnotationResizerShape.Square.ToString();

        [JsonProperty("resizerSize")]
        public int ResizerSize { get; set; }

        [JsonProperty("selectionBorderColor")]
        public string SelectionBorderColor { get; set; } = "";

        [JsonProperty("selectionBorderThickness")]
        public int SelectionBorderThickness { get; set; }

        /// <summary>
        /// Starts as an empty list, so JSON without this key still serializes back as an empty
        /// array.
        /// </summary>
        [JsonProperty("selectorLineDashArray")]
        public List<object> SelectorLineDashArray { get; set; } = new List<object>();
    }
}
