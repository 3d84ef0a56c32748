/// <summary>
/// Marks objects that can follow a locus (a flight path); it asks for nothing.
/// </summary>
public interface LocusProtocol
{
}
