/*
 * Group name plus a list of account strings.
 */
using System.Collections.Generic;

namespace CYROTRA.App.Core.DTOs.Requests;

public class AddGroupReq
{
    public List<string> Accounts { get; set; }
    public string Name { get; set; }
}
