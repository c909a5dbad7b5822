using Newtonsoft.Json;

namespace Material.Importer.Model {
    /// <summary>
    /// Represents a Supplier data.
    /// </summary>
    public class SupplierData {
        /// <summary>
        /// Get or set a Supplier ID.
        /// </summary>
        [JsonProperty("id")]
        public int? Id { get; set; }

        /// <summary>
        /// Get or set a Supplier category ID.
        /// </summary>
        [JsonProperty("category_id")]
        public int? CategoryId { get; set; }

        /// <summary>
        /// Get or set a Supplier first (Georgian) name.
        /// </summary>
        [JsonProperty("name_ge")]
        public string NameGe { get; set; }

        /// <summary>
        /// Get or set a Supplier second (English) name.
        /// </summary>
        [JsonProperty("name_en")]
        public string NameEn { get; set; }

        /// <summary>
        /// Get or set a Supplier first (Georgian) description.
        /// </summary>
        [JsonProperty("description_ge")]
        public string DescriptionGe { get; set; }

        /// <summary>
        /// Get or set a Supplier second (English) description.
        /// </summary>
        [JsonProperty("description_en")]
        public string DescriptionEn { get; set; }

        /// <summary>
        /// Get or set a Supplier phone.
        /// </summary>
        [JsonProperty("phone")]
        public string Phone { get; set; }

        /// <summary>
        /// Get or set a Supplier email.
        /// </summary>
        [JsonProperty("mail")]
        public string Email { get; set; }

        /// <summary>
        /// Get or set a Supplier web site.
        /// </summary>
        [JsonProperty("website")]
        public string Website { get; set; }

        /// <summary>
        /// Get or set a Supplier contact person name.
        /// </summary>
        [JsonProperty("contact_person_name")]
        public string ContactPersonName { get; set; }

        /// <summary>
        /// Get or set a Supplier contact person phone.
        /// </summary>
        [JsonProperty("contact_person_phone")]
        public string ContactPersonPhone { get; set; }

        /// <summary>
        /// Get or set a Supplier contact person email.
        /// </summary>
        [JsonProperty("contact_person_mail")]
        public string ContactPersonEmail { get; set; }

        /// <summary>
        /// Get or set a Supplier category.
        /// </summary>
        [JsonProperty("category")]
        public string Category { get; set; }

        /// <summary>
        /// Get or set a Supplier location 1.
        /// </summary>
        [JsonProperty("location_1")]
        public string FirstLocation { get; set; }

        /// <summary>
        /// Get or set a Supplier location 2.
        /// </summary>
        [JsonProperty("location_2")]
        public string SecondLocation { get; set; }

        /// <summary>
        /// Get or set a Supplier creation date.
        /// </summary>
        [JsonProperty("created_at")]
        public string CreatedAt { get; set; }

        /// <summary>
        /// Get or set a Supplier update date.
        /// </summary>
        [JsonProperty("updated_at")]
        public string UpdatedAt { get; set; }
    }
}
