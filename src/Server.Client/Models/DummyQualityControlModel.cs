/*
 * Holds five independent boolean flags, each starting false, with no behaviour or validation tied
 * to them.
 */
namespace Server.Client.Models
{
    public class DummyQualityControlModel
    {
        public bool Parameter1 { get; set; } = false;
        public bool Parameter2 { get; set; } = false;
        public bool Parameter3 { get; set; } = false;
        public bool Parameter4 { get; set; } = false;
        public bool Parameter5 { get; set; } = false;
    }
}
