/*
 * Exception subtype that only forwards its message to Exception, so catch clauses can tell it
 * apart by type.
 */
using System;

namespace CYROTRA.App.Core.DTOs
{
    public class AuthenticationException : Exception 
    {
        public AuthenticationException(string message) : base(message)
        {
        }
    }
}
