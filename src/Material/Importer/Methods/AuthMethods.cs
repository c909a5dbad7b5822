using System;
using System.Net.Http;
using System.Text;
using Material.Importer.Requests;
using Material.Importer.Responses;
using Material.Importer.Utils;
using Newtonsoft.Json;

namespace Material.Importer.Methods {
    /// <summary>
    /// The class for all authentication methods.
    /// </summary>
    internal static class AuthMethods {
        #region _________________AUTHENTICATION METHODS_______________

        /// <summary>
        /// Method to user login.
        /// </summary>
        /// <param name="email">Email as string.</param>
        /// <param name="password">Password as string.</param>
        /// <returns>Returns a response that contain token for authentication.</returns>
        public static LoginResponse Login(string email, string password) {
            var loginRequest = new LoginRequest();
            loginRequest.Email = email;
            loginRequest.Password = password;

            using var client = new HttpClient() { BaseAddress = new Uri(Global.BaseAddress()) };
            using var stringContent = new StringContent(JsonConvert.SerializeObject(loginRequest), Encoding.UTF8, "application/json");

            // This instance is returned only when the request or parsing throws. An empty body
            // deserializes to null instead.
            var loginResponse = new LoginResponse();
            try {
                // Blocks until the reply arrives. The HTTP status is not checked, so the body of an
                // error reply is parsed the same way as a success.
                using var reply = client.PostAsync("api/auth/login", stringContent).Result;
                var response = reply.Content.ReadAsStringAsync().Result;
                loginResponse = JsonConvert.DeserializeObject<LoginResponse>(response);
            }
            catch(Exception ex) {
                loginResponse.Status = false;
                loginResponse.Message = ex.Message;
            }

            return loginResponse;

        }

        #endregion _____________________________________________________
    }
}
