/*
 * Holds a single constant, MaxValue, set to 32, and an empty public constructor.
 */
namespace cliext
{
    class _ISort
    {
        public _ISort() {}
        public const int MaxValue = 32;
    }

}
