using System;

namespace GaldeLin.CoreVM
{
    /// <summary>
    /// One row of the access log. Message holds "page|ip|action".
    /// </summary>
    public class XLOG
    {
        public int LogID { get; set; }
        public string Title { get; set; }
        public string Message { get; set; }
        public DateTime Timestamp { get; set; }
    }
}
