/*
 * Holds the request body that Send.send fills property by property and passes to
 * JsonConvert.SerializeObject before posting it to api/receive. None of the properties has a
 * JsonProperty attribute, so each name is sent exactly as written, casing included, as the JSON
 * key, and renaming a property changes what goes over the wire. Every value is a plain string, and
 * a property that is never assigned is serialized as null.
 */
namespace Material.Importer.Models
{
    /// <summary>
    /// Because each category is a string property, JSON text assigned to it is written as an
    /// escaped JSON string value, not as a nested object. Adding a category takes three matching
    /// edits: a property here, a parameter on Send.send, and the assignment between them.
    /// </summary>
    public class SendData
    {
        public string floor { get; set; }
        public string wall { get; set; }
        public string roof { get; set; }
        public string column { get; set; }
        public string strcolumn { get; set; }
        public string strframing { get; set; }
        public string area { get; set; }
        public string level { get; set; }
        public string door { get; set; }
        public string window { get; set; }
        public string ceiling { get; set; }
        public string curtainWallPanel { get; set; }
        public string curtainWallMullionPanel { get; set; }
        public string curtainSystemPanel { get; set; }
        public string ductAccessory { get; set; }
        public string ductFitting { get; set; }
        public string ductInsulation { get; set; }
        public string ductLining { get; set; }
        public string ductPlaceholder { get; set; }
        public string ductSystem { get; set; }
        public string duct { get; set; }
        public string electricalCircuit { get; set; }
        public string electricalEquipment { get; set; }
        public string electricalFixture { get; set; }
        public string fireAlarmDevice { get; set; }
        public string fireProtection { get; set; }
        public string furniture { get; set; }
        public string furnitureSystem { get; set; }
        public string genericModel { get; set; }
        public string lightingDevice { get; set; }
        public string lightingFixture { get; set; }
        public string mechanicalControlDevice { get; set; }
        public string mechanicalEquipmentDevice { get; set; }
        public string mechanicalEquipmentSetDevice { get; set; }
        public string medicalEquipmentDevice { get; set; }
        /// <summary>
        /// Unlike its neighbours, this key goes out with leading capitals, because the property
        /// name is used verbatim.
        /// </summary>
        public string MEPAncillaryFraming { get; set; }
        public string fabricationContainment { get; set; }
        public string fabricationDuctwork { get; set; }
        public string fabricationDuctworkStiffener { get; set; }
        public string fabricationHanger { get; set; }
        public string fabricationPipework { get; set; }
        public string modelGroups { get; set; }
        public string pipeAccessory { get; set; }
        public string pipeFitting { get; set; }
        public string pipeInsulation { get; set; }
        public string pipePlaceholder { get; set; }
        public string pipe { get; set; }
        public string pipingSystem { get; set; }
        public string plumbingEquipment { get; set; }
        public string plumbingFixture { get; set; }
        public string railing { get; set; }
        public string road { get; set; }
        public string site { get; set; }
        public string sprinkler { get; set; }
        public string stair { get; set; }
        public string sFoundation { get; set; }
        public string rebar { get; set; }
        public string coupler { get; set; }
        public string sStiffener { get; set; }
        public string topography { get; set; }
        public string toposolid { get; set; }
        /// <summary>
        /// These last two are copied from the parameters of the same names, unchanged, and sit in
        /// the same JSON object as the category strings.
        /// </summary>
        public string duid { get; set; }
        public string projectName { get; set; }
    }
}
