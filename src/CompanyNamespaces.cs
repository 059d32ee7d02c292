/// <summary>
/// The company's namespaces, imported by GameState.cs, AudioLegend.cs and
/// TransactionController.cs. The game's own classes stay in the global namespace.
/// </summary>
namespace Com.EvviLia.TableSoccer {
}

namespace Com.EvviLia.SharedAssets {
}
