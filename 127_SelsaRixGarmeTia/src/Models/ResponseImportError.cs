/*
 * Error payload held in public lowercase fields; no JSON attributes rename them, so they match by
 * field name.
 */
using System;

namespace SelsaRix.GarmeTia.Models
{
    internal class ResponseImportError
    {
        public DateTime timestamp;
        public string status;
        public string error;
        public string exception;
        public string message;
        public string path;
    }
}
