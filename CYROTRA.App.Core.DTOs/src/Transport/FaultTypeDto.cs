/*
 * Fault type Id and Name, where ToString returns Name.
 */
namespace CYROTRA.App.Core.DTOs.Transport;

public class FaultTypeDto
{
    public long Id { get; set; }
    public string Name { get; set; }

    public override string ToString()
    {
        return Name;
    }
}
