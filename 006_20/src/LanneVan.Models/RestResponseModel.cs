/*
 * The base response holds a success flag, a short status and its text. The generic subclass adds a
 * typed Data payload and a message.
 */
namespace LanneVan.Models
{
    public class RestResponseModel
    {
        public bool Success { get; set; }
        public short Status { get; set; }
        public string StatusDesc { get; set; }
        public object ExpectedObject { get; set; }
    }

    public class RestResponseModel<T> : RestResponseModel
    {
        public T Data { get; set; }
        public string Message { get; set; }
    }
}
