/*
 * Parses a user-agent string into model, firmware and an optional boot loader, taken from the
 * space-separated words after its first "(".
 */
using System;
using System.Data.SqlClient;

namespace solnetro.snomtastic.data.business
{
    public class UserAgentInfo
    {
        public string Model { get; set; }
        public string Firmware { get; set; }
        public string BootLoader { get; set; }
        public UserAgentInfo(string sUserAgent)
        {
            string[] sa;

            sa = this.SplitAgent(sUserAgent);
            if (sa.Length > 3)
            {
                this.BootLoader = sa[3];
            }
            else
            {
                this.BootLoader = string.Empty;
            }
            this.Model = sa[1];
            this.Firmware = sa[2];
        }
        private string[] SplitAgent(string sIn)
        {
            // Example: "X (a b c d)" becomes "(a b c d", so Model b, Firmware c, BootLoader d;
            // input with no "(" throws.
            return sIn.Substring(sIn.IndexOf("("), sIn.Length - sIn.IndexOf("(") - 1).Split(' ');
        }
    }
}
