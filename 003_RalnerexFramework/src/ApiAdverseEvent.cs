/*
 * Carries only an adverse event's id, as a string.
 */
namespace Ralnerex.Framework
{
    public class ApiAdverseEvent 
    {
        public string EventID { get; set; }
    }
}
