/*
 * Talks to the loyalty server for login, login checks, registration, check-in and the store and
 * country lists. Every call goes through Post, which serializes the body to JSON and posts it to
 * ServerUrl plus an endpoint name. Post turns HTTP errors, exceptions and empty answers into a
 * failed JsonRequestResult. The two access calls then write to the local database through
 * ProfileManager: a successful login saves the profile as logged in, and a failed check of a saved
 * login marks the stored profile as logged out.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;
using LanteLor.Shared.Entities;
using LanteLor.Shared.Managers;
using LanteLor.Shared.Utilities;

namespace LanteLor.Shared.WebServices
{
    /// <summary>
    /// Calls to the loyalty server: JSON over POST to Configurations.ServerUrl. A failed call
    /// returns Success false with a Message and never throws.
    /// </summary>
    public class WebService
    {
        /// <summary>
        /// One shared instance, so every call reuses the same HttpClient and its connections.
        /// </summary>
        private static readonly WebService _instance = new WebService();

        private readonly HttpClient _httpClient;

        public static WebService Instance
        {
            get { return _instance; }
        }

        private WebService()
        {
            this._httpClient = new HttpClient();
            // A call that takes longer than 20 seconds is cancelled; the exception lands in Post's
            // catch and becomes a failed result.
            this._httpClient.Timeout = TimeSpan.FromSeconds(20);
        }

        /// <summary>
        /// Login; on success the profile is saved as logged in.
        /// </summary>
        public async Task<JsonRequestResult<Profile>> AccessByCardCodeNLastName(string LastName, string CardCode)
        {
            JsonRequestResult<Profile> result = await this.Access(LastName, CardCode).ConfigureAwait(false);
            if (result.Success)
            {
                // A success from the server can still turn into a failure here, when the profile
                // is missing or cannot be saved.
                result = SaveLoggedProfile(result);
            }
            return result;
        }

        /// <summary>
        /// Checks a saved login again; on success the stored profile is refreshed, otherwise it
        /// is logged out.
        /// </summary>
        public async Task<JsonRequestResult<Profile>> VerifyAccessByCardCodeNLastName(Profile profile)
        {
            if (profile == null)
            {
                return Failure<Profile>("Nessun profilo da verificare");
            }
            JsonRequestResult<Profile> result = await this.Access(profile.LastName, profile.CardCode).ConfigureAwait(false);
            if (result.Success)
            {
                result = SaveLoggedProfile(result);
            }
            // This is checked again after saving, so a failed save logs the profile out. A network
            // error does too, since Post reports it as a failure.
            if (!result.Success)
            {
                // A database error during logout is swallowed, so the caller still gets the
                // server's result.
                try
                {
                    new ProfileManager().LogOutCurrentProfile();
                }
                catch (Exception)
                {
                }
            }
            return result;
        }

        public Task<JsonRequestResult<GenericMessage>> Register(RegisterProfile registerProfile)
        {
            return this.Post<GenericMessage>("register", registerProfile);
        }

        public Task<JsonRequestResult<Store>> CheckIn(CheckInStore checkInStore)
        {
            return this.Post<Store>("checkin", checkInStore);
        }

        public Task<JsonRequestResult<List<Store>>> GetStores()
        {
            // The credentials are read from Configurations at call time, so a change to them
            // applies from the next call.
            return this.Post<List<Store>>("stores", NewCustomerRequest());
        }

        public Task<JsonRequestResult<List<Country>>> GetCountries()
        {
            return this.Post<List<Country>>("countries", NewCustomerRequest());
        }

        private Task<JsonRequestResult<Profile>> Access(string lastName, string cardCode)
        {
            Configurations configurations = Configurations.Instance;
            AccessRequest request = new AccessRequest
            {
                CustomerCode = configurations.CustomerCode,
                CustomerPassword = configurations.CustomerPassword,
                CardCode = cardCode,
                LastName = lastName
            };
            return this.Post<Profile>("access", request);
        }

        private static CustomerRequest NewCustomerRequest()
        {
            return new CustomerRequest
            {
                CustomerCode = Configurations.Instance.CustomerCode,
                CustomerPassword = Configurations.Instance.CustomerPassword
            };
        }

        private static JsonRequestResult<Profile> SaveLoggedProfile(JsonRequestResult<Profile> result)
        {
            if (result.Result == null)
            {
                // Covers a server answer that has Success true but no Result.
                return Failure<Profile>("Profilo mancante nella risposta del server");
            }
            try
            {
                // Setting the flag before saving puts IsLoggedIn true into the stored row,
                // whatever the server sent.
                result.Result.IsLoggedIn = true;
                new ProfileManager().SaveProfile(result.Result);
                return result;
            }
            catch (Exception exception)
            {
                return Failure<Profile>(string.Format("Salvataggio del profilo non riuscito: {0}", exception.Message));
            }
        }

        private async Task<JsonRequestResult<T>> Post<T>(string endpoint, object body)
        {
            try
            {
                string serverUrl = Configurations.Instance.ServerUrl ?? string.Empty;
                string url = serverUrl.EndsWith("/") ? serverUrl + endpoint : serverUrl + "/" + endpoint;
                StringContent content = new StringContent(JsonConvert.SerializeObject(body), Encoding.UTF8, "application/json");

                using (HttpResponseMessage response = await this._httpClient.PostAsync(url, content).ConfigureAwait(false))
                {
                    // The body is read before the status check, although only a successful answer
                    // uses it.
                    string json = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
                    if (!response.IsSuccessStatusCode)
                    {
                        return Failure<T>(string.Format("Errore del server (HTTP {0})", (int)response.StatusCode));
                    }

                    // A literal null body deserializes to null, which the next line turns into a
                    // failure; an answer with Success false passes through with the server's own
                    // Message.
                    JsonRequestResult<T> result = JsonConvert.DeserializeObject<JsonRequestResult<T>>(json);
                    return result ?? Failure<T>("Risposta vuota dal server");
                }
            }
            catch (Exception exception)
            {
                // Catches every exception, including timeouts, refused connections and malformed
                // JSON, so callers only need to check Success.
                return Failure<T>(string.Format("Server non raggiungibile o risposta non valida: {0}", exception.Message));
            }
        }

        private static JsonRequestResult<T> Failure<T>(string message)
        {
            return new JsonRequestResult<T> { Success = false, Message = message };
        }
    }
}
