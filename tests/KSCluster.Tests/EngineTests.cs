/*
 * Drives the clustering engine through its COM interface. Each run calls Init with the row and
 * column counts and an option, passes the values one at a time through SetData, then calls
 * Execute2 or Execute. Results are read back with MoveFirst, MoveNext and EOF.
 */
using System.Collections.Generic;
using System.IO;
using KSClusterACXV2Lib;
using Xunit;

namespace KSCluster.Tests
{
    public class EngineTests
    {
        /// <summary>
        /// One engine is reused across runs in the standardisation test, so Init must reset
        /// whatever an earlier run left.
        /// </summary>
        private static int Run(IKSClusterATL engine, int row, int col, int option, params float[] values)
        {
            engine.Init(row, col, option);
            foreach (float v in values) engine.SetData(v);
            return engine.Execute2();
        }

        private static List<string> Records(IKSClusterATL engine)
        {
            List<string> records = new List<string>();
            // EOF is an int, and the loop runs while it is 0; each record is a line holding the
            // row number and two cluster numbers.
            for (engine.MoveFirst(); engine.EOF == 0; engine.MoveNext()) records.Add(engine.GetRecord);
            return records;
        }

        [Fact]
        public void CutsWardsTreeAtItsLargestGaps()
        {
            IKSClusterATL engine = new KSClusterATL();
            Assert.Equal(2, Run(engine, 5, 1, 0, 0, 1, 10, 11, 30));
            // Read as row, cluster at the first cut, cluster at the second: 0 and 1, 10 and 11,
            // and 30 form three clusters, then 30 stands apart from the other four.
            Assert.Equal(new[] { "1, 1, 1", "2, 1, 1", "3, 2, 1", "4, 2, 1", "5, 3, 2" }, Records(engine));
        }

        [Fact]
        public void StandardisesTheVariablesUnlessIndexValuesAreUsed()
        {
            float[] values = { 0, 0, 40, 5, 60, 0, 100, 5 };
            IKSClusterATL engine = new KSClusterATL();
            Run(engine, 4, 2, 0, values);
            Assert.Equal(new[] { "1, 1, 1", "2, 2, 1", "3, 2, 1", "4, 3, 2" }, Records(engine));
            Run(engine, 4, 2, 1, values);
            Assert.Equal(new[] { "1, 1, 1", "2, 2, 2", "3, 3, 1", "4, 4, 2" }, Records(engine));
        }

        /// <summary>
        /// Cases: no variables, too few values (5 where 3 × 2 needs 6), a single row, and identical
        /// rows.
        /// </summary>
        [Theory]
        [InlineData(3, 0, new float[0])]
        [InlineData(3, 2, new float[] { 1, 2, 3, 4, 5 })]
        [InlineData(1, 1, new float[] { 1 })]
        [InlineData(3, 1, new float[] { 7, 7, 7 })]
        public void AnswersNegativeWithNoRecordsWhenThereIsNothingToCluster(int row, int col, float[] values)
        {
            IKSClusterATL engine = new KSClusterATL();
            Assert.Equal(-1, Run(engine, row, col, 1, values));
            engine.MoveFirst();
            Assert.Equal(1, engine.EOF);
        }

        [Fact]
        public void WritesTheLogToTheOutputFile()
        {
            string path = Path.GetTempFileName();
            IKSClusterATL engine = new KSClusterATL();
            engine.Init(3, 1, 0);
            engine.OpenOutputFile(path);
            foreach (float v in new float[] { 0, 1, 9 }) engine.SetData(v);
            engine.Execute();
            // The header gives the inputs and the cluster counts of the two cuts (3 and 2). At the
            // first cut each value stands alone; at the second, 9 is split from 0 and 1.
            Assert.Equal(new[] { "Records: 3", "Variables: 1", "Option: 0", "KOB1: 3", "KOB2: 2", "1, 1, 1", "2, 2, 1", "3, 3, 2" },
                File.ReadAllLines(path));
            File.Delete(path);
        }
    }
}
