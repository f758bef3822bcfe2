/*
 * View model holding one settable request id string.
 */
namespace Mobile31.Models
{
    public class ErrorViewModel
    {
        public string RequestId { get; set; }
    }
}
