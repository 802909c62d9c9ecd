/*
 * Error payload that pairs one message text with an array of detail strings.
 */
using System;
using System.Web;

namespace CYROTRA.App.Core.DTOs
{
    public class ErrorMesssageDTO
    {
        public String message { get; set; }
        public String[] details { get; set; }
    }
}
