namespace LanteLor.Shared.WebServices
{
    /// <summary>
    /// The envelope of every server answer.
    /// </summary>
    public class JsonRequestResult<T>
    {
        public bool Success { get; set; }
        public T Result { get; set; }
        public string Message { get; set; }
    }

    /// <summary>
    /// Body of the calls that only carry the app's credentials (stores, countries).
    /// </summary>
    public class CustomerRequest
    {
        public string CustomerCode { get; set; }
        public string CustomerPassword { get; set; }
    }

    /// <summary>
    /// Body of the access call.
    /// </summary>
    public class AccessRequest : CustomerRequest
    {
        public string CardCode { get; set; }
        public string LastName { get; set; }
    }
}
