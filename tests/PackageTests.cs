/*
 * Calls Package's private readIORanges by reflection on an object created without running its
 * constructor, and reads the results back from the argument array.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization;
using Xunit;

namespace InterconnectMapper.Tests
{
    public class PackageTests
    {
        [Fact]
        public void PackageInputFileLineGivesHandoffRangesAndCounts()
        {
            string file = Path.GetTempFileName();
            File.WriteAllLines(file, new[] {
                "productFamilyDescr PF1",
                "Package input file, AMS123-456, LM outputs from 100 to 120, 20 LMS outputs, AM outputs from 200 to 210, 10 AMS outputs" });
            // The reading runs in the constructor, which unpacks into the main window's folder;
            // the method is called on its own here.
            Package package = (Package)FormatterServices.GetUninitializedObject(typeof(Package));
            // Invoke copies out values back into this array: AMS123-456 becomes 123456, and the
            // lists get the LM start 100, LMS count 20, AM start 200 and AMS count 10; the ends
            // 120 and 210 are not returned.
            object[] args = { file, 0, null, null, null, null };

            bool ok = (bool)typeof(Package).GetMethod("readIORanges", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(package, args);
            File.Delete(file);

            Assert.True(ok);
            Assert.Equal(123456, args[1]);
            Assert.Equal(new List<int> { 100 }, args[2]);
            Assert.Equal(new List<int> { 20 }, args[3]);
            Assert.Equal(new List<int> { 200 }, args[4]);
            Assert.Equal(new List<int> { 10 }, args[5]);
        }
    }
}
