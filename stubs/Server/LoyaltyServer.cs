// The loyalty server stand-in itself; Program runs it, tests can start it in-process.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Newtonsoft.Json;
using LanteLor.Shared.Entities;
using LanteLor.Shared.WebServices;

namespace LanteLor.Server
{
    // The contents of data.json.
    public class ServerData
    {
        public string CustomerCode { get; set; }
        public string CustomerPassword { get; set; }
        public List<Profile> Members { get; set; }
        public List<Country> Countries { get; set; }
        public List<Store> Stores { get; set; }
    }

    public class LoyaltyServer : IDisposable
    {
        private static readonly string[] Endpoints = { "access", "register", "checkin", "stores", "countries" };

        private readonly HttpListener _listener = new HttpListener();
        private Thread _thread;

        // Url e.g. "http://127.0.0.1:5080/"; Data in memory with the calls' changes; LastMail the
        // last mail register would have sent.
        public string Url { get; private set; }
        public int Port { get; private set; }
        public ServerData Data { get; private set; }
        public string LastMail { get; private set; }

        // Listens on the port (0: a free one) with a fresh copy of data.json.
        public static LoyaltyServer Start(int port)
        {
            if (port == 0)
            {
                TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                port = ((IPEndPoint)probe.LocalEndpoint).Port;
                probe.Stop();
            }

            LoyaltyServer server = new LoyaltyServer();
            server.Port = port;
            server.Url = string.Format("http://127.0.0.1:{0}/", port);
            server.Data = JsonConvert.DeserializeObject<ServerData>(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "data.json")));
            server._listener.Prefixes.Add(server.Url);
            server._listener.Start();
            server._thread = new Thread(server.Listen) { IsBackground = true };
            server._thread.Start();
            return server;
        }

        public void Stop()
        {
            this._listener.Close();
            this._thread.Join(2000);
        }

        public void Dispose()
        {
            this.Stop();
        }

        // Twelve digits followed by their EAN-13 check digit.
        public static string Ean13(string twelveDigits)
        {
            int sum = 0;
            for (int i = 0; i < 12; i++)
            {
                sum += (twelveDigits[i] - '0') * (i % 2 == 0 ? 1 : 3);
            }
            return twelveDigits + ((10 - sum % 10) % 10);
        }

        // One request at a time, so the data needs no lock.
        private void Listen()
        {
            while (true)
            {
                HttpListenerContext context;
                try
                {
                    context = this._listener.GetContext();
                }
                catch (Exception)
                {
                    return;
                }

                int status = 200;
                object result;
                string endpoint = context.Request.Url.AbsolutePath.Trim('/').ToLowerInvariant();
                try
                {
                    string body = new StreamReader(context.Request.InputStream, Encoding.UTF8).ReadToEnd();
                    if (Endpoints.Contains(endpoint))
                    {
                        result = this.Dispatch(endpoint, body);
                    }
                    else
                    {
                        status = 404;
                        result = Refuse("Servizio non trovato");
                    }
                }
                catch (Exception exception)
                {
                    status = exception is JsonException ? 400 : 500;
                    result = Refuse("Richiesta non valida: " + exception.Message);
                }

                try
                {
                    context.Response.StatusCode = status;
                    context.Response.ContentType = "application/json; charset=utf-8";
                    context.Response.Close(Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(result)), false);
                }
                catch (Exception)
                {
                    // The client went away.
                }
            }
        }

        private object Dispatch(string endpoint, string body)
        {
            CustomerRequest credentials = JsonConvert.DeserializeObject<CustomerRequest>(body);
            if (credentials == null || credentials.CustomerCode != this.Data.CustomerCode || credentials.CustomerPassword != this.Data.CustomerPassword)
            {
                return Refuse("Codice o password cliente non validi");
            }

            if (endpoint == "access")
            {
                AccessRequest access = JsonConvert.DeserializeObject<AccessRequest>(body);
                Profile member = this.FindMember(access.CardCode, access.LastName);
                return member != null ? Ok(member) : Refuse("Codice carta o cognome non riconosciuti");
            }
            if (endpoint == "register")
            {
                return this.Register(JsonConvert.DeserializeObject<RegisterProfile>(body));
            }
            if (endpoint == "checkin")
            {
                // With AuthType CARDCODE, Password holds the card code and Email the surname.
                CheckInStore checkIn = JsonConvert.DeserializeObject<CheckInStore>(body);
                Store store = this.Data.Stores.FirstOrDefault(s => s.StoreId == checkIn.StoreId);
                if (this.FindMember(checkIn.Password, checkIn.Email) == null || store == null)
                {
                    return Refuse("Socio o negozio non riconosciuti");
                }
                store.TotalCheckin++;
                store.LastCheckin = checkIn.CheckinDate == default(DateTime) ? DateTime.Now : checkIn.CheckinDate;
                return Ok(store);
            }
            return endpoint == "stores" ? Ok(this.Data.Stores) : (object)Ok(this.Data.Countries);
        }

        private object Register(RegisterProfile request)
        {
            if (string.IsNullOrWhiteSpace(request.FirstName) || string.IsNullOrWhiteSpace(request.LastName) || string.IsNullOrWhiteSpace(request.Email))
            {
                return Refuse("Nome, cognome ed e-mail sono obbligatori");
            }
            string email = request.Email.Trim();
            if (this.Data.Members.Any(m => string.Equals(m.Email, email, StringComparison.OrdinalIgnoreCase)))
            {
                return Refuse("E-mail già registrata");
            }

            string cardCode = null;
            for (long number = 1; cardCode == null || this.Data.Members.Any(m => m.CardCode == cardCode); number++)
            {
                cardCode = Ean13("2000" + number.ToString("D8"));
            }
            Profile member = new Profile
            {
                CardCode = cardCode,
                FirstName = request.FirstName.Trim(),
                LastName = request.LastName.Trim(),
                Email = email,
                LastUpdate = DateTime.Now,
                TemporaryCard = true
            };
            this.Data.Members.Add(member);

            this.LastMail = string.Format("A: {0}\nOggetto: La tua carta LanteLor\nCiao {1}, il codice della tua carta provvisoria è {2}: usalo con il tuo cognome per accedere all'app.",
                member.Email, member.FirstName, member.CardCode);
            Console.WriteLine("--- MAIL (non inviata) ---\n{0}\n---", this.LastMail);
            return Ok(new GenericMessage { Message = "Registrazione completata: ti abbiamo inviato una e-mail con il codice della carta" });
        }

        private Profile FindMember(string cardCode, string lastName)
        {
            string surname = (lastName ?? string.Empty).Trim();
            return this.Data.Members.FirstOrDefault(m => m.CardCode == (cardCode ?? string.Empty).Trim() && string.Equals(m.LastName, surname, StringComparison.OrdinalIgnoreCase));
        }

        private static JsonRequestResult<T> Ok<T>(T result)
        {
            return new JsonRequestResult<T> { Success = true, Result = result };
        }

        private static JsonRequestResult<object> Refuse(string message)
        {
            return new JsonRequestResult<object> { Success = false, Message = message };
        }
    }
}
