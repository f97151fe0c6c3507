/*
 * Records which of fifteen tests (including the demos and the interactive mode) the user picked as
 * independent flags, all cleared by the constructor. SelectedTestCount adds one for each set flag,
 * and IsSingleTest and IsSomeSelected are derived from that sum.
 */
namespace UICore.Code
{
    public class TestSelection
    {
        public bool L9GT1;
        public bool L9GT2;
        public bool L9PT;
        public bool L10GT1;
        public bool L10GT2;
        public bool L10PT;
        public bool L10CT;
        public bool L11GT1;
        public bool L11GT2;
        public bool L11PT;
        public bool L11CT;
        public bool L9Demo;
        public bool L10Demo;
        public bool L11Demo;
        /// <summary>
        /// Counted like any test, so choosing only interactive makes IsSingleTest true.
        /// </summary>
        public bool interactive;

        public TestSelection()
        {
            L9GT1 = false;
            L9GT2 = false;
            L9PT = false;
            L10GT1 = false;
            L10GT2 = false;
            L10PT = false;
            L10CT = false;
            L11GT1 = false;
            L11GT2 = false;
            L11PT = false;
            L11CT = false;
            L9Demo = false;
            L10Demo = false;
            L11Demo = false;
            interactive = false;
        }

        public bool IsSingleTest()
        {
            // True only for exactly one flag. For example, L9GT1 and L11Demo both set gives 2,
            // which is false.
            return (1 == SelectedTestCount());
        }

        public bool IsSomeSelected()
        {
            return (0 < SelectedTestCount());
        }

        public int SelectedTestCount()
        {
            // A new flag added to this class must also be added here, or the two checks above will
            // ignore it.
            int count = 0;
            count += (L9GT1) ? 1 : 0;
            count += (L9GT2) ? 1 : 0;
            count += (L9PT) ? 1 : 0;
            count += (L10GT1) ? 1 : 0;
            count += (L10GT2) ? 1 : 0;
            count += (L10PT) ? 1 : 0;
            count += (L10CT) ? 1 : 0;
            count += (L11GT1) ? 1 : 0;
            count += (L11GT2) ? 1 : 0;
            count += (L11PT) ? 1 : 0;
            count += (L11CT) ? 1 : 0;
            count += (L9Demo) ? 1 : 0;
            count += (L10Demo) ? 1 : 0;
            count += (L11Demo) ? 1 : 0;
            count += (interactive) ? 1 : 0;
            return count;
        }
    }
}
