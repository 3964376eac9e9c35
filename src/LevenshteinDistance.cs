using System;

namespace LogoQuiz3DAndroid
{
/// <summary>
/// Computation of the Levenshtein distance (DL) between two strings
/// This distance is defined as the minimum number of insert, remove and substitute operations to convert one string into another.
/// </summary>
internal class LevenshteinDistance
{
  
    private static void Swap<T>(ref T arg1, ref T arg2)
    {
        T temp = arg1;
        arg1 = arg2;
        arg2 = temp;
    }

    /// <summary>
    /// Computes Levenshtein distance bounded by threshold.
    /// </summary>
    /// <param name='source'>First string.</param>
    /// <param name='target'>Second string.</param>
    /// <param name='threshold'>Cutoff threshold for computing edit distance.</param>
    /// <remarks>
    /// Using int.MaxValue, so impossible to overflow integer type using additions
    /// </remarks>
    public static int Compute(string source, string target, int threshold)
    {
        // Compute input lengths.
        int sourceLength = source.Length;
        // Both strings must be non-null. Any result above threshold comes back as int.MaxValue, so
        // callers can treat that value as no match.
        int targetLength = target.Length;

        // bail early when there is no chance to match
        if (Math.Abs(sourceLength - targetLength) > threshold)
            return int.MaxValue;

        // the shortest string has to be the on the left
        if (sourceLength > targetLength)
        {
            // Keeping the shorter string as source lets the three column arrays hold only its
            // length plus one entries.
            Swap<string>(ref target, ref source);
            Swap<int>(ref sourceLength, ref targetLength);
        }

        int currentColumnHeight = sourceLength;
        int rightColumnHeight = targetLength;
        // Current column, previous column (rightColumnBits) and the one before that (tempBits),
        // which the transposition check reads.
        int[] currentColumnBits = new int[currentColumnHeight + 1];
        int[] rightColumnBits = new int[currentColumnHeight + 1];
        int[] tempBits = new int[currentColumnHeight + 1];

        // initialize the left column with the values 0 .. currentColumnHeight
        for (var i = 0; i <= currentColumnHeight; i++)
            currentColumnBits[i] = i;

        var sourceReadIndex = 0;
        var targetReadIndex = 0;
        var currentBitsIndex = -1;

        for (var targetColumnIndex = 1; targetColumnIndex <= rightColumnHeight; targetColumnIndex++)
        {
            // rotate the column bits
            var swapBits = tempBits;
            tempBits = rightColumnBits;
            rightColumnBits = currentColumnBits;
            currentColumnBits = swapBits;

            // the column's minimum starts at its 0th position, the column index, so an empty source
            // still gives the target length as the distance
            var mininum = targetColumnIndex;

            // initialize the 0th position in the currentColumnBits
            currentColumnBits[0] = targetColumnIndex;

            // reset the sourceReadIndex
            sourceReadIndex = 0;
            currentBitsIndex = -1;

            for (var currentColumnIndex = 1; currentColumnIndex <= currentColumnHeight; currentColumnIndex++)
            {
                // sourceReadIndex is always currentColumnIndex - 1 and currentBitsIndex
                // currentColumnIndex - 2.
                var cost = (source[sourceReadIndex] == target[targetReadIndex]) ? 0 : 1;
                var diagoalWithCost = currentColumnBits[sourceReadIndex] + 1;
                var insert = rightColumnBits[currentColumnIndex] + 1;
                var matchCost = rightColumnBits[sourceReadIndex] + cost;
                var value = (diagoalWithCost > insert) ?
                       ((insert > matchCost) ?
                           matchCost : insert) :
                       ((diagoalWithCost > matchCost) ? matchCost : diagoalWithCost);

                // Two adjacent swapped characters count as one edit: "ab" against "ba" gives 1
                // here, not 2.
                if (currentColumnIndex > 1 && targetColumnIndex > 1 &&
                    source[currentBitsIndex] == target[targetReadIndex] &&
                    source[sourceReadIndex] == target[targetColumnIndex - 2])
                    value = Math.Min(value, tempBits[currentBitsIndex] + cost);

                currentColumnBits[currentColumnIndex] = value;
                if (value < mininum)
                    mininum = value;

                sourceReadIndex++;
                currentBitsIndex++;
            }

            // A column's minimum never falls in later columns, so once it passes threshold the
            // final distance would too.
            targetReadIndex++;

            // if this column exceeds the threshold, no further processing is necessary
            if (mininum > threshold)
                return int.MaxValue;
        }

        // set the return distance to the last bit in the current column which contains the total distance
        int distance = currentColumnBits[currentColumnHeight];

        // return results based on provided threshold
        // never return a value greater than int.MaxValue
        return ((distance <= threshold) ? distance : int.MaxValue);
    }
}
}
