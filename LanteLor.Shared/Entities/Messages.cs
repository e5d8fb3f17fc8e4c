using System;

namespace LanteLor.Shared.Entities
{
    /// <summary>
    /// Body of the register call.
    /// </summary>
    public class RegisterProfile
    {
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string Email { get; set; }
        public string CustomerCode { get; set; }
        public string CustomerPassword { get; set; }
    }

    /// <summary>
    /// Body of the check-in call; with AuthType "CARDCODE" Email holds the surname and Password
    /// the card code.
    /// </summary>
    public class CheckInStore
    {
        public int StoreId { get; set; }
        public DateTime CheckinDate { get; set; }
        public string Email { get; set; }
        public string Password { get; set; }
        public string AuthType { get; set; }
        public string CustomerCode { get; set; }
        public string CustomerPassword { get; set; }
    }

    public class GenericMessage
    {
        public string Message { get; set; }
    }
}
