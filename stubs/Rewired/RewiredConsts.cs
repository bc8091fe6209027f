// Stand-in for the constants file Rewired generates for the project (map categories; replay is the game's hard-coded 2).
namespace Rewired.RewiredConsts
{
    public static class Category
    {
        public const int Default = 0;
        public const int UI = 1;
        public const int Replay = 2;
    }
}
