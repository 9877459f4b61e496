// Stand-in: MonoGame has no Microsoft.Xna.Framework.GamerServices, and Game1.cs only names it in a using.
namespace Microsoft.Xna.Framework.GamerServices
{
}
