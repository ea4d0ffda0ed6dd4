// UniversalConnectorServerClient.MachinesAndPlacement.cs imports MireZa.Alert; no type it uses
// lives there, so the namespace is declared empty.
namespace MireZa.Alert
{
}
