/*
 * Exception subtype that only forwards its message, so catch clauses can single it out by type.
 */
using System;

namespace CYROTRA.App.Core.DTOs
{
    public class BusinessException : Exception 
    {
         public BusinessException(string message) : base(message)
        {
        }
    }
}
