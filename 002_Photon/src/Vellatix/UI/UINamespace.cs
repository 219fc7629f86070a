// The namespace of the game's UI helpers, which online scripts import; its classes sit in the global
// namespace here, so it is declared empty.
namespace Vellatix.UI
{
}
