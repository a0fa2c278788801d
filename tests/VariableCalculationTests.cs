/*
 * Tests the VariableCalculation round trip as a host drives it: a target configuration is written
 * to a temporary file and read into a dictionary of base types, a formula string is turned into
 * Typedef XML, and that XML plus the base types yields offsets and the marked element's offset.
 * The Helpers region builds configuration XML so each test states only the base types it needs.
 * Layout chains GenerateTypeInfo, OuterXml and CalculateAdressInfo in the order the library
 * expects, so the offset tests read the result as XML again.
 */
#region Using directives

using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;

using Xunit;

#endregion

namespace torneTec.SystemDesk.Components.Tests
{
    /// <summary>
    /// Tests of VariableCalculation, called as a host calls it.
    /// </summary>
    public class VariableCalculationTests
    {
        #region Helpers

        /// <summary>
        /// The formula of the README's example.
        /// </summary>
        private const string Formula = "MyStruct + UINT8 + UINT32(4)[2] + STRUCT{UINT8 + UINT16}(3)[1] + SINT16";

        /// <summary>
        /// One base type of a target configuration, with its parameters as name and value pairs.
        /// </summary>
        private static string BaseType(string name, params string[] parameters)
        {
            string result = "<BaseType name=\"" + name + "\">";
            // Parameters come as name then value, so the loop steps by two and reads the value at
            // i + 1.
            for (int i = 0; i < parameters.Length; i += 2)
            {
                result += "<Parameter Name=\"" + parameters[i] + "\">" + parameters[i + 1] + "</Parameter>";
            }
            return result + "</BaseType>";
        }

        /// <summary>
        /// Reads a target configuration through a temporary file, which is deleted afterwards.
        /// </summary>
        private static Dictionary<TargetTypeKind, TargetType> ImportConfig(string content)
        {
            // The finally block deletes the temporary file even when ImportTargetTypeInfo throws,
            // as the missing-node and unknown-value tests make it do.
            string fileName = Path.GetTempFileName();
            try
            {
                File.WriteAllText(fileName, content);
                return VariableCalculation.ImportTargetTypeInfo(fileName);
            }
            finally
            {
                File.Delete(fileName);
            }
        }

        /// <summary>
        /// Reads a target configuration holding the given base types.
        /// </summary>
        private static Dictionary<TargetTypeKind, TargetType> ImportBaseTypes(params string[] baseTypes)
        {
            // Wraps the base types in the Config named TargetConfig and the Group named BaseTypes,
            // the two nodes whose absence the missing-node theory checks.
            return ImportConfig("<Config name=\"TargetConfig\"><Group name=\"BaseTypes\">" + string.Concat(baseTypes) + "</Group></Config>");
        }

        /// <summary>
        /// Reads a target with naturally aligned integers and an Auto aligned struct.
        /// </summary>
        private static Dictionary<TargetTypeKind, TargetType> ReadTarget()
        {
            // Struct has no NumberOfBits and Auto alignment; the offsets expected below fit a
            // struct aligned to its widest member, two bytes here.
            return ImportBaseTypes(
                BaseType("UInt8", "NumberOfBits", "8", "Alignment", "OneByte"),
                BaseType("UInt16", "NumberOfBits", "16", "Alignment", "TwoBytes"),
                BaseType("Int16", "NumberOfBits", "16", "Alignment", "TwoBytes"),
                BaseType("UInt32", "NumberOfBits", "32", "Alignment", "FourBytes"),
                BaseType("Struct", "Alignment", "Auto"));
        }

        /// <summary>
        /// Lays out a formula for the target of ReadTarget.
        /// </summary>
        private static string Layout(string formula)
        {
            return VariableCalculation.CalculateAdressInfo(VariableCalculation.GenerateTypeInfo(formula).OuterXml, ReadTarget());
        }

        #endregion

        #region Target configuration

        [Fact]
        public void ImportTargetTypeInfoReadsEachParameter()
        {
            // Each supported parameter is set once, so the indexer also checks that the Int32 key
            // matches the name attribute.
            TargetType type = ImportBaseTypes(BaseType("Int32",
                "Description", "signed", "NumberOfBits", "32", "CodedType", "sint32", "Min", "-1.5", "Max", "2.5",
                "Alignment", "EightBytes", "ByteOrder", "MSW_LAST_MSB_FIRST", "AtomicAccess", "on"))[TargetTypeKind.Int32];

            Assert.Equal(TargetTypeKind.Int32, type.TypeKind);
            Assert.Equal("signed", type.Description);
            Assert.Equal(32u, type.NumberOfBits);
            Assert.Equal("sint32", type.CodedType);
            Assert.Equal(-1.5, type.Min);
            Assert.Equal(2.5, type.Max);
            Assert.Equal(TargetAlignment.EightBytes, type.Alignment);
            Assert.Equal(TargetByteOrder.MswLastMsbFirst, type.ByteOrder);
            Assert.True(type.IsAtomicAccessible);
        }

        [Fact]
        public void ImportTargetTypeInfoFallsBackOnUnreadableValuesAndSkipsUnknownTypes()
        {
            // UInt64 is left out of the result, and every unreadable Float32 value falls back to a
            // default instead of throwing: 8 bits, the widest double range and Auto alignment.
            Dictionary<TargetTypeKind, TargetType> types = ImportBaseTypes(
                BaseType("UInt64", "NumberOfBits", "64"),
                BaseType("Float32", "Description", "", "NumberOfBits", "many", "Min", "low", "Max", "high", "Alignment", "Odd"));

            TargetType type = Assert.Single(types.Values);
            Assert.Equal(TargetTypeKind.Float32, type.TypeKind);
            Assert.Equal("", type.Description);
            Assert.Equal(8u, type.NumberOfBits);
            Assert.Equal(double.MinValue, type.Min);
            Assert.Equal(double.MaxValue, type.Max);
            Assert.Equal(TargetAlignment.Auto, type.Alignment);
        }

        [Fact]
        public void ImportTargetTypeInfoThrowsForMissingFile()
        {
            // A fresh Guid gives a path that cannot exist, so the FileNotFoundException case is
            // reached every run.
            string fileName = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".xml");

            FileNotFoundException e = Assert.Throws<FileNotFoundException>(() => VariableCalculation.ImportTargetTypeInfo(fileName));
            Assert.Contains("inaccessible or does not exist", e.Message);
        }

        [Theory]
        [InlineData("<Config name=\"Other\"><Group name=\"BaseTypes\"/></Config>", "TargetConfig")]
        [InlineData("<Config name=\"TargetConfig\"><Group name=\"Other\"/></Config>", "BaseTypes")]
        public void ImportTargetTypeInfoThrowsForMissingNode(string content, string node)
        {
            // Both cases expect the plain Exception type, so the message is the only thing telling
            // the missing TargetConfig apart from the missing BaseTypes.
            Exception e = Assert.Throws<Exception>(() => ImportConfig(content));
            Assert.Equal("Child node for " + node + " not found", e.Message);
        }

        [Theory]
        [InlineData("ByteOrder")]
        [InlineData("AtomicAccess")]
        public void ImportTargetTypeInfoThrowsForUnknownValue(string parameter)
        {
            // Unlike the numeric fields, ByteOrder and AtomicAccess have no fallback, so an
            // unknown word is an error.
            Exception e = Assert.Throws<Exception>(() => ImportBaseTypes(BaseType("UInt8", parameter, "sideways")));
            Assert.Equal("Value for XML node not supported.", e.Message);
        }

        #endregion

        #region Formula and type info

        [Fact]
        public void GenerateTypeInfoBuildsNestedComponents()
        {
            // The first term names the root STRUCT; (n) becomes Width, [n] becomes Mark, and each
            // braced group nests a Components element.
            XmlDocument typeInfo = VariableCalculation.GenerateTypeInfo("S + UINT8(2) + STRUCT{SINT16 + STRUCT{UINT8[1]}}(3)[1]");

            Assert.Equal("<Typedef BaseType=\"STRUCT\" SymbolName=\"S\"><Components>"
                + "<Typedef SymbolName=\"\" BaseType=\"UINT8\" Width=\"2\" />"
                + "<Typedef SymbolName=\"\" BaseType=\"STRUCT\" Width=\"3\" Mark=\"1\"><Components>"
                + "<Typedef SymbolName=\"\" BaseType=\"SINT16\" />"
                + "<Typedef SymbolName=\"\" BaseType=\"STRUCT\"><Components><Typedef SymbolName=\"\" BaseType=\"UINT8\" Mark=\"1\" /></Components></Typedef>"
                + "</Components></Typedef></Components></Typedef>", typeInfo.OuterXml);

            // Two neighbouring structs inside a struct check that each closing brace ends the
            // right level on the way back to text.
            string siblings = "S + STRUCT{STRUCT{UINT8} + STRUCT{UINT16}} + STRUCT{SINT16}";
            Assert.Equal(siblings, VariableCalculation.GenerateAdressFormula(VariableCalculation.GenerateTypeInfo(siblings)));
        }

        [Fact]
        public void GenerateAdressFormulaGivesTheFormulaBack()
        {
            XmlDocument typeInfo = VariableCalculation.GenerateTypeInfo(Formula);

            Assert.Equal(Formula, VariableCalculation.GenerateAdressFormula(typeInfo));
            Assert.Equal(Formula, VariableCalculation.GenerateAdressFormula(typeInfo.OuterXml));
            // Text that is not XML gives an empty formula instead of an exception.
            Assert.Equal("", VariableCalculation.GenerateAdressFormula("not xml"));
        }

        #endregion

        #region Address offsets

        [Fact]
        public void CalculateAdressInfoPadsShiftsMarksAndRepeatsStructs()
        {
            XmlDocument typeInfo = new XmlDocument();
            typeInfo.LoadXml(Layout(Formula));

            IEnumerable<string> offsets = typeInfo.SelectNodes("//Typedef").Cast<XmlElement>().Select(e => e.GetAttribute("AddressOffset"));
            // Traced: UINT8 at 0, UINT32 aligned to 4 and marked at index 2 gives 4 + 2 * 4 = 12;
            // the array ends at 20, the four-byte struct marked at index 1 starts at 24 with UINT8
            // at 24 and UINT16 at 26; three structs end at 32, where SINT16 sits.
            Assert.Equal(new[] { "0", "0", "12", "24", "24", "26", "32" }, offsets);

            typeInfo.LoadXml(Layout("S + STRUCT{UINT8(3) + UINT16}(2)[1] + UINT8"));
            offsets = typeInfo.SelectNodes("//Typedef").Cast<XmlElement>().Select(e => e.GetAttribute("AddressOffset"));
            // The struct is UINT8(3) then UINT16 at 4, six bytes; index 1 puts it at 6 with UINT16
            // at 10, and two structs end at 12.
            Assert.Equal(new[] { "0", "6", "6", "10", "12" }, offsets);
        }

        [Fact]
        public void CalculateAdressInfoRecordsUnsupportedType()
        {
            XmlDocument typeInfo = new XmlDocument();
            typeInfo.LoadXml(Layout("S + UINT8 + UINT64"));

            // An unsupported type is reported in an Error attribute on the root element, not by an
            // exception.
            Assert.Equal("Unsupported target type: UINT64.", typeInfo.DocumentElement.GetAttribute("Error"));
        }

        [Fact]
        public void CalculateAdressInfoReturnsTextThatIsNotXml()
        {
            // Input that does not parse comes back unchanged rather than throwing.
            Assert.Equal("not xml", VariableCalculation.CalculateAdressInfo("not xml", ReadTarget()));
        }

        #endregion

        #region Marked element

        [Fact]
        public void GetOffsetOfMarkedElementFindsNestedMark()
        {
            uint offset;
            Assert.True(VariableCalculation.GetOffsetOfMarkedElement(Layout("S + UINT8 + STRUCT{UINT8 + UINT16[1]}(2)[1]"), out offset));
            // Traced: the four-byte struct aligns to 2, index 1 moves it to 6, UINT16 sits at 8,
            // and its own mark of 1 adds one two-byte element for 10.
            Assert.Equal(10u, offset);
        }

        [Fact]
        public void GetOffsetOfMarkedElementFailsWithoutMark()
        {
            uint offset;
            Assert.False(VariableCalculation.GetOffsetOfMarkedElement(Layout("S + UINT8 + UINT16"), out offset));
            Assert.Equal(0u, offset);
        }

        [Fact]
        public void GetOffsetOfMarkedElementFailsForTextThatIsNotXml()
        {
            // Seeding 7 shows that the out value is reset to 0 on failure, not left as it was.
            uint offset = 7;
            Assert.False(VariableCalculation.GetOffsetOfMarkedElement("not xml", out offset));
            Assert.Equal(0u, offset);
        }

        #endregion
    }
}
