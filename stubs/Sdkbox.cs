// Stand-in for the Sdkbox in-app purchase plugin's Product. Billing is not rebuilt: nothing here
// reports a purchase, so CharacterSelection.onSuccess runs only when a test calls it.
namespace Sdkbox
{
    public class Product
    {
        public string name;
        public string id;
    }
}
