using System;

namespace GeneralSources.Compare
{
    /// <summary>
    /// Data on one input file being compared.
    /// </summary>
    internal class DiffData
    {
        /// <summary>
        /// Number of elements (lines).
        /// </summary> 
        internal int Length;

        /// <summary>
        /// Buffer of numbers that will be compared.
        /// </summary> 
        internal int[] data;
        /// <summary>
        /// Array of booleans that flag for modified data.
        /// This is the result of the diff.
        /// This means deletedFlag in the first input or
        /// insertedFlag in the second input.
        /// </summary>
        internal bool[] modified;

        /// <summary>
        /// Initialize the Diff-Data buffer.
        /// </summary>
        /// <param name="initData">reference to the buffer</param> 
        internal DiffData(int[] initData)
        {
            // The array is kept by reference, not copied; later changes to initData are seen here.
            data = initData;
            // Length is fixed here. For 5 lines, modified has 7 entries, indices 0 to 6.
            Length = initData.Length;
            // The extra +2 is to create empty space at the bottom of the 
            // array
            modified = new bool[Length + 2];
        }
    }
}
