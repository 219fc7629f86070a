// Stand-in for the Prime31 plug-ins: the namespace P31.UI, which BattleRoomPlayerData imports and
// doesn't use; a namespace lives in a library only through a type. Not Prime31's code.
namespace P31.UI
{
    internal static class Namespace
    {
    }
}
