/*
 * Copies the caller's strings into one SendData, serializes it to JSON and posts it synchronously
 * to api/receive under the configured base address, sending the token as a bearer credential. The
 * reply body is read back as a ProjectSendResponse. Any exception raised while sending the request
 * or reading the reply becomes a response with status false and the exception's message. Nothing
 * is kept between calls, because each call builds its own client and payload.
 */
using Material.Importer.Models;
using Material.Importer.Responses;
using Newtonsoft.Json;
using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;

namespace Material.Importer.Requests
{
    /// <summary>
    /// Has no fields, so one instance can be reused for any number of calls.
    /// </summary>
    public class Send
    {
        /// <summary>
        /// Every parameter is a string and they are bound by position, so passing two arguments in
        /// the wrong order still compiles and silently sends them under each other's keys.
        /// </summary>
        public ProjectSendResponse send(string token, string floor, string wall, string roof, string column, string strcolumn, 
            string strframing, string area, string level, string door, string window, string ceiling, string curtainWallPanelJson, 
            string curtainWallMullionPanelJson, string curtainSystemPanelJson, string ductAccessoryJson, string ductFittingJson, 
            string ductInsulationJson, string ductLiningJson, string ductPlaceholderJson, string ductSystemJson, string ductJson, 
            string electricalCircuitJson, string electricalEquipmentJson, string electricalFixtureJson, string fireAlarmDeviceJson, 
            string fireProtectionJson, string furnitureJson, string furnitureSystemJson, string genericModelJson, string lightingDeviceJson, 
            string lightingFixtureJson, string mechanicalControlDeviceJson, string mechanicalEquipmentDeviceJson, 
            string mechanicalEquipmentSetDeviceJson, string medicalEquipmentDeviceJson, string MEPAncillaryFramingJson, 
            string fabricationContainmentJson, string fabricationDuctworkJson, string fabricationDuctworkStiffenerJson, 
            string fabricationHangerJson, string fabricationPipeworkJson, string modelGroupsJson, string pipeAccessoryJson, 
            string pipeFittingJson, string pipeInsulationJson, string pipePlaceholderJson, string pipeJson, string pipingSystemJson, 
            string plumbingEquipmentJson, string plumbingFixtureJson, string railingJson, string roadJson, string siteJson, 
            string sprinklerJson, string stairJson, string sFoundationJson, string rebarJson, string couplerJson, string sStiffenerJson, 
            string topographyJson, string toposolidJson, string duid, string projectName)
        {

            // Each parameter is copied one-to-one into the property of the matching name, in the
            // same order as the parameter list, which keeps a missing or duplicated assignment
            // easy to spot.
            SendData data = new SendData();
            data.floor = floor;
            data.wall = wall;
            data.roof = roof;
            data.column = column;
            data.strcolumn = strcolumn;
            data.strframing = strframing;
            data.area = area;
            data.level = level;
            data.door = door;
            data.window = window;
            data.ceiling = ceiling;
            data.curtainWallPanel = curtainWallPanelJson;
            data.curtainWallMullionPanel = curtainWallMullionPanelJson;
            data.curtainSystemPanel = curtainSystemPanelJson;
            data.ductAccessory = ductAccessoryJson;
            data.ductFitting = ductFittingJson;
            data.ductInsulation = ductInsulationJson;
            data.ductLining = ductLiningJson;
            data.ductPlaceholder = ductPlaceholderJson;
            data.ductSystem = ductSystemJson;
            data.duct = ductJson;
            data.electricalCircuit = electricalCircuitJson;
            data.electricalEquipment = electricalEquipmentJson;
            data.electricalFixture = electricalFixtureJson;
            data.fireAlarmDevice = fireAlarmDeviceJson;
            data.fireProtection = fireProtectionJson;
            data.furniture = furnitureJson;
            data.furnitureSystem = furnitureSystemJson;
            data.genericModel = genericModelJson;
            data.lightingDevice = lightingDeviceJson;
            data.lightingFixture = lightingFixtureJson;
            data.mechanicalControlDevice = mechanicalControlDeviceJson;
            data.mechanicalEquipmentDevice = mechanicalEquipmentDeviceJson;
            data.mechanicalEquipmentSetDevice = mechanicalEquipmentSetDeviceJson;
            data.medicalEquipmentDevice = medicalEquipmentDeviceJson;
            data.MEPAncillaryFraming = MEPAncillaryFramingJson;
            data.fabricationContainment = fabricationContainmentJson;
            data.fabricationDuctwork = fabricationDuctworkJson;
            data.fabricationDuctworkStiffener = fabricationDuctworkStiffenerJson;
            data.fabricationHanger = fabricationHangerJson;
            data.fabricationPipework = fabricationPipeworkJson;
            data.modelGroups = modelGroupsJson;
            data.pipeAccessory = pipeAccessoryJson;
            data.pipeFitting = pipeFittingJson;
            data.pipeInsulation = pipeInsulationJson;
            data.pipePlaceholder = pipePlaceholderJson;
            data.pipe = pipeJson;
            data.pipingSystem = pipingSystemJson;
            data.plumbingEquipment = plumbingEquipmentJson;
            data.plumbingFixture = plumbingFixtureJson;
            data.railing = railingJson;
            data.road = roadJson;
            data.site = siteJson;
            data.sprinkler = sprinklerJson;
            data.stair = stairJson;
            data.sFoundation = sFoundationJson;
            data.rebar = rebarJson;
            data.coupler = couplerJson;
            data.sStiffener = sStiffenerJson;
            data.topography = topographyJson;
            data.toposolid = toposolidJson;
            data.duid = duid;
            data.projectName = projectName;

            // A new client per call carries the base address and the caller's bearer token only
            // for this request, and is disposed with its connections when the call returns.
            using var client = new HttpClient();
            // This line and the header lines below run outside the try, so a base address that is
            // not an absolute URI throws to the caller instead of coming back as a failed
            // response. If the base address ends in a path segment without a trailing slash, that
            // segment is replaced by api/receive rather than kept in front of it.
            client.BaseAddress = new Uri(Utils.Global.BaseAddress());
            client.DefaultRequestHeaders.Add("Accept", "application/json");
            // Add checks the header value, so a token containing characters the header parser
            // rejects throws here, also outside the try.
            client.DefaultRequestHeaders.Add("Authorization", "Bearer " + token);

            using HttpContent content = new StringContent(JsonConvert.SerializeObject(data), Encoding.UTF8, "application/json");
            // Created before the try so that the catch always has an object to fill in; when
            // parsing throws, the assignment below never happens and this fresh instance is the
            // one returned.
            ProjectSendResponse projectSendResponse = new ProjectSendResponse();
            try
            {
                // Blocking on Result makes this call synchronous; a network fault, an empty reply
                // body or one that is not the expected JSON all land in the catch below.
                using var reply = client.PostAsync("api/receive", content).Result;
                // The HTTP status code is not checked: the result comes from the body alone, so an
                // error reply whose JSON fits ProjectSendResponse is returned as parsed. A body
                // that is the literal null also deserializes to null and takes the same throw.
                projectSendResponse = JsonConvert.DeserializeObject<ProjectSendResponse>(reply.Content.ReadAsStringAsync().Result)
                    ?? throw new JsonSerializationException("The server answered with an empty body.");
            }
            catch (Exception ex)
            {
                // A failure inside an async call reached through Result arrives wrapped in an
                // AggregateException, so this text is the wrapper's message.
                projectSendResponse.message = ex.Message;
                projectSendResponse.status = false;
            }

            // For any failure inside the try, the caller gets a non-null response with status
            // false rather than an exception.
            return projectSendResponse;

        }
    }
}
