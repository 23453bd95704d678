// Stand-in for namespaces that src imports but uses nothing from (Anti-Cheat Toolkit, DOTween, Thread Ninja, Play Games events and saved games...).
// A namespace reaches another assembly only through a type in it, hence one internal marker each.
namespace CodeStage.AntiCheat.ObscuredTypes { internal static class ImportedOnly { } }
namespace DG.Tweening { internal static class ImportedOnly { } }
namespace CielaSpike { internal static class ImportedOnly { } }
namespace system { internal static class ImportedOnly { } }
namespace GooglePlayGames.BasicApi.Events { internal static class ImportedOnly { } }
namespace GooglePlayGames.BasicApi.SavedGame { internal static class ImportedOnly { } }
namespace UnityEngine.Events { internal static class ImportedOnly { } }
