// Stand-in for XNA's Microsoft.Xna.Framework.Net namespace, which MonoGame does not have.
// The game only names it in a using line and calls nothing in it.

namespace Microsoft.Xna.Framework.Net
{
}
