using Newtonsoft.Json;

namespace Material.Importer.Model {
    /// <summary>
    /// Represents a Material data.
    /// </summary>
    public class MaterialData {
        /// <summary>
        /// Get or set a Material category ID.
        /// </summary>
        [JsonProperty("category_id")]
        public int? CategoryId { get; set; }

        /// <summary>
        /// Get or set a Material supplier ID.
        /// </summary>
        [JsonProperty("supplier_id")]
        public int? SupplierId { get; set; }

        /// <summary>
        /// Get or set a Material first (Georgian) name. This parameter can be null.
        /// </summary>
        [JsonProperty("name_ge")]
        public string NameGe { get; set; }

        /// <summary>
        /// Get or set a Material second (English) name. This parameter can be null.
        /// </summary>
        [JsonProperty("name_en")]
        public string NameEn { get; set; }

        /// <summary>
        /// Get or set a Material class.
        /// </summary>
        [JsonProperty("class")]
        public string Class { get; set; }

        /// <summary>
        /// Get or set a Material "d" coordinate.
        /// </summary>
        [JsonProperty("d")]
        public string D { get; set; }

        /// <summary>
        /// Get or set a Material "x" coordinate.
        /// </summary>
        [JsonProperty("x")]
        public double? X { get; set; }

        /// <summary>
        /// Get or set a Material "y" coordinate.
        /// </summary>
        [JsonProperty("y")]
        public double? Y { get; set; }

        /// <summary>
        /// Get or set a Material "z" coordinate.
        /// </summary>
        [JsonProperty("z")]
        public double? Z { get; set; }

        /// <summary>
        /// Get or set a Material supplier.
        /// </summary>
        [JsonProperty("supplier")]
        public string Supplier { get; set; }

        /// <summary>
        /// Get or set a Material unit.
        /// </summary>
        [JsonProperty("unit")]
        public string Unit { get; set; }

        /// <summary>
        /// Get or set a Material price.
        /// </summary>
        [JsonProperty("price")]
        public string Price { get; set; }

        /// <summary>
        /// Get or set a Material currency.
        /// </summary>
        [JsonProperty("currency")]
        public string Currency { get; set; }

        /// <summary>
        /// Get or set a Material shading color as hex string.
        /// </summary>
        [JsonProperty("shading_color")]
        public string ShadingColor { get; set; }

        /// <summary>
        /// Get or set a Material shading transparency.
        /// </summary>
        [JsonProperty("shading_transparency")]
        public int? ShadingTransparency { get; set; }

        /// <summary>
        /// Get or set a Material surface foreground pattern.
        /// </summary>
        [JsonProperty("surface_foreground_pattern")]
        public string SurfaceForegroundPattern { get; set; }

        /// <summary>
        /// Get or set a Material surface foreground pattern tag if it's exist.
        /// </summary>
        [JsonProperty("surface_foreground_pattern_tag")]
        public string SurfaceForegroundPatternTag { get; set; }

        /// <summary>
        /// Get or set a Material surface background pattern.
        /// </summary>
        [JsonProperty("surface_background_pattern")]
        public string SurfaceBackgroundPattern { get; set; }

        /// <summary>
        /// Get or set a Material surface background pattern tag if it's exist.
        /// </summary>
        [JsonProperty("surface_background_pattern_tag")]
        public string SurfaceBackgroundPatternTag { get; set; }

        /// <summary>
        /// Get or set a Material surface foreground color as hex string.
        /// </summary>
        [JsonProperty("surface_foreground_color")]
        public string SurfaceForegroundColor { get; set; }

        /// <summary>
        /// Get or set a Material surface background color as hex string.
        /// </summary>
        [JsonProperty("surface_background_color")]
        public string SurfaceBackgroundColor { get; set; }

        /// <summary>
        /// Get or set a Material cut foreground pattern.
        /// </summary>
        [JsonProperty("cut_foreground_pattern")]
        public string CutForegroundPattern { get; set; }

        /// <summary>
        /// Get or set a Material cut foreground pattern tag if it's exist.
        /// </summary>
        [JsonProperty("cut_foreground_pattern_tag")]
        public string CutForegroundPatternTag { get; set; }

        /// <summary>
        /// Get or set a Material cut background pattern.
        /// </summary>
        [JsonProperty("cut_background_pattern")]
        public string CutBackgroundPattern { get; set; }

        /// <summary>
        /// Get or set a Material cut background pattern tag if it's exist.
        /// </summary>
        [JsonProperty("cut_background_pattern_tag")]
        public string CutBackgroundPatternTag { get; set; }


        /// <summary>
        /// Get or set a Material cut foreground color as hex string.
        /// </summary>
        [JsonProperty("cut_foreground_color")]
        public string CutForegroundColor { get; set; }

        /// <summary>
        /// Get or set a Material cut background color as hex string.
        /// </summary>
        [JsonProperty("cut_background_color")]
        public string CutBackgroundColor { get; set; }

        /// <summary>
        /// Builds a one-line summary for display or logging. Every field is optional, so each
        /// placeholder may come out empty, but the " - " separators and the brackets are always
        /// written, so the number of parts never changes.
        /// </summary>
        public override string ToString() {
            // A null string or a null double prints as nothing. The three doubles use the current
            // culture's number format, so a decimal comma can look like the comma between
            // coordinates. Price and D are strings and print exactly as received. Example: NameGe
            // null, NameEn "Brick", Class "A", Price "12.50", Currency "GEL", Supplier "S", D
            // "10", X 0.25, Y null, Z 2, Unit "m2" gives " - Brick - A - 12.50 - GEL - S - (10,
            // 0.25, , 2) - Unit: m2" under an invariant-style culture.
            return $"{this.NameGe} - {this.NameEn} - {this.Class} - {this.Price} - {this.Currency} - {this.Supplier} - ({this.D}, {this.X}, {this.Y}, {this.Z}) - Unit: {this.Unit}";
        }
    }
}
