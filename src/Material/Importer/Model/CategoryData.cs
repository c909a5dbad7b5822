using System;
using Newtonsoft.Json;

namespace Material.Importer.Model {
    /// <summary>
    /// Represents a Category data.
    /// </summary>
    public class CategoryData {
        /// <summary>
        /// Get or set a Category ID.
        /// </summary>
        [JsonProperty("id")]
        public int? Id { get; set; }

        /// <summary>
        /// Get or set a Category GE name.
        /// </summary>
        [JsonProperty("name_ge")]
        public string NameGe { get; set; }

        /// <summary>
        /// Get or set a Category EN name.
        /// </summary>
        [JsonProperty("name_en")]
        public string NameEn { get; set; }

        /// <summary>
        /// Get or set a Category type.
        /// </summary>
        [JsonProperty("type")]
        public string Type { get; set; }

        /// <summary>
        /// Get or set a Category GE description.
        /// </summary>
        [JsonProperty("description_ge")]
        public string DescriptionGe { get; set; }

        /// <summary>
        /// Get or set a Category EN description.
        /// </summary>
        [JsonProperty("description_en")]
        public string DescriptionEn { get; set; }

        /// <summary>
        /// Get or set a Category Unit ID.
        /// </summary>
        [JsonProperty("unit_id")]
        public string UnitId { get; set; }

        /// <summary>
        /// Get or set a Category shading color.
        /// </summary>
        [JsonProperty("shading_color")]
        public string ShadingColor { get; set; }

        /// <summary>
        /// Get or set a Category shading transparency.
        /// </summary>
        [JsonProperty("shading_transparency")]
        public int? ShadingTransparency { get; set; }

        /// <summary>
        /// Get or set a Category surface foreground pattern.
        /// </summary>
        [JsonProperty("surface_foreground_pattern")]
        public string SurfaceForegroundPattern { get; set; }

        /// <summary>
        /// Get or set a Category surface foreground pattern tag.
        /// </summary>
        [JsonProperty("surface_foreground_pattern_tag")]
        public string SurfaceForegroundPatternTag { get; set; }

        /// <summary>
        /// Get or set a Category surface background pattern.
        /// </summary>
        [JsonProperty("surface_background_pattern")]
        public string SurfaceBackgroundPattern { get; set; }

        /// <summary>
        /// Get or set a Category surface background pattern tag.
        /// </summary>
        [JsonProperty("surface_background_pattern_tag")]
        public string SurfaceBackgroundPatternTag { get; set; }

        /// <summary>
        /// Get or set a Category surface foreground color.
        /// </summary>
        [JsonProperty("surface_foreground_color")]
        public string SurfaceForegroundColor { get; set; }

        /// <summary>
        /// Get or set a Category surface background color.
        /// </summary>
        [JsonProperty("surface_background_color")]
        public string SurfaceBackgroundColor { get; set; }

        /// <summary>
        /// Get or set a Category cut foreground pattern.
        /// </summary>
        [JsonProperty("cut_foreground_pattern")]
        public string CutForegroundPattern { get; set; }

        /// <summary>
        /// Get or set a Category cut foreground pattern tag.
        /// </summary>
        [JsonProperty("cut_foreground_pattern_tag")]
        public string CutForegroundPatternTag { get; set; }

        /// <summary>
        /// Get or set a Category cut background pattern.
        /// </summary>
        [JsonProperty("cut_background_pattern")]
        public string CutBackgroundPattern { get; set; }

        /// <summary>
        /// Get or set a Category cut background pattern tag.
        /// </summary>
        [JsonProperty("cut_background_pattern_tag")]
        public string CutBackgroundPatternTag { get; set; }

        /// <summary>
        /// Get or set a Category cut foreground color.
        /// </summary>
        [JsonProperty("cut_foreground_color")]
        public string CutForegroundColor { get; set; }

        /// <summary>
        /// Get or set a Category cut background color.
        /// </summary>
        [JsonProperty("cut_background_color")]
        public string CutBackgroundColor { get; set; }
    }
}
