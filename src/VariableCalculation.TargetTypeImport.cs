/*
 * Builds a table of target base types from an XML configuration file for the address calculation
 * in VariableCalculation, which indexes it by TargetTypeKind for each component.
 * ImportTargetTypeInfo loads the document and uses FindChildNodeByAttribute to go from the
 * top-level node named TargetConfig to its BaseTypes child. Each child of BaseTypes whose name
 * ConvertToTargetType accepts becomes a TargetType, filled from its parameter nodes. Every
 * attribute read goes through GetAttributeValue, which returns an empty string when a node lacks
 * the attribute. Only direct children are searched at each step, so the nodes must be nested
 * exactly one level apart.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Globalization;
using System.IO;

namespace torneTec.SystemDesk.Components
{
    /// <summary>
    /// helper class to read target base type configuration file
    /// </summary>
    public static partial class VariableCalculation
    {
        /// <summary>
        /// read configuration from exported dspc file
        /// </summary>
        /// <param name="filename">file name to be read</param>
        /// <returns>target types in file</returns>
        public static Dictionary<TargetTypeKind, TargetType> ImportTargetTypeInfo(string filename)
        {                                  
            // Kinds the file does not list get no entry here; the address calculation then fails
            // its dictionary lookup for that kind and records the message in an Error attribute.
            Dictionary<TargetTypeKind, TargetType> targetTypesInfo = new Dictionary<TargetTypeKind, TargetType>();

            // Checked first so that a missing path gives a FileNotFoundException naming the file,
            // rather than a failure inside the XML reader.
            if (!File.Exists(filename))
            {
                throw new FileNotFoundException(
                    String.Format("The file '{0}' is inaccessible or does not exist.", filename));
            }

            // Fixed en-US number format for Min and Max, so "0.5" or "-3.4E+38" parse the same
            // under any regional settings; NumberOfBits does not use it.
            CultureInfo ci = new CultureInfo("en-US");
            XmlDocument doc = new XmlDocument();

            // The reader is disposed right after loading, and all later steps work on the
            // in-memory document.
            using (XmlReader reader = XmlReader.Create(filename))
            {
                doc.Load(reader);
            }

            // Only the document's direct children are checked, so the root element itself must
            // carry name="TargetConfig"; nodes without attributes, such as the XML declaration,
            // never match.
            XmlNode cfgNode = FindChildNodeByAttribute(doc, "name", "TargetConfig");
            if (cfgNode == null)
            {
                throw new Exception("Child node for TargetConfig not found");
            }
            // BaseTypes must likewise be a direct child of the TargetConfig node, because deeper
            // levels are not searched.
            XmlNode baseTypesNode = FindChildNodeByAttribute(cfgNode, "name", "BaseTypes");
            if (baseTypesNode == null)
            {
                throw new Exception("Child node for BaseTypes not found");
            }

            targetTypesInfo.Clear();

                foreach (XmlNode childNode in baseTypesNode.ChildNodes)
                {
                    // Type nodes are identified by a lowercase "name" attribute, while their
                    // parameter nodes use a capitalised "Name"; XML attribute names are
                    // case-sensitive, so both spellings matter.
                    string name = GetAttributeValue(childNode, "name");

                    TargetTypeKind kind;
                    // Nodes with no name, such as text or comments, and names that
                    // ConvertToTargetType rejects are skipped without error.
                    if (!string.IsNullOrEmpty(name) && ConvertToTargetType( name, out kind))
                    {
                        // Parameters missing from the file keep the constructor defaults: empty
                        // Description, NumberOfBits 0, CodedType null, Min and Max 0, Alignment
                        // Auto, ByteOrder MsbFirst and atomic access off.
                        TargetType baseType = new TargetType(kind);
                        foreach (XmlNode node in childNode.ChildNodes)
                        {
                            string paraName = GetAttributeValue(node, "Name");
                            // Unknown parameter names match no case and are ignored; if a name
                            // appears twice, the later node overwrites the earlier value.
                            switch (paraName)
                            {
                                case "Description":
                                    baseType.Description = node.InnerText;
                                    break;
                                case "NumberOfBits":
                                    try
                                    {
                                        // Parsed with the current culture; "32" gives 32, while
                                        // text such as "abc" (FormatException) or "-1"
                                        // (OverflowException) falls back to 8 bits, one byte.
                                        baseType.NumberOfBits = Convert.ToUInt32(node.InnerText);
                                    }
                                    catch (FormatException)
                                    {
                                        baseType.NumberOfBits = 8;
                                    }
                                    catch (OverflowException)
                                    {
                                        baseType.NumberOfBits = 8;
                                    }
                                    break;
                                case "CodedType":
                                    baseType.CodedType = node.InnerText;
                                    break;
                                case "Min":
                                    try
                                    {
                                        // An unreadable Min falls back to double.MinValue, and Max
                                        // below falls back to double.MaxValue, so a bad entry
                                        // widens the range instead of stopping the import.
                                        baseType.Min = Convert.ToDouble(node.InnerText, ci.NumberFormat);
                                    }
                                    catch (FormatException)
                                    {
                                        baseType.Min = double.MinValue;
                                    }
                                    catch (OverflowException)
                                    {
                                        baseType.Min = double.MinValue;
                                    }
                                    break;
                                case "Max":
                                    try
                                    {
                                        baseType.Max = Convert.ToDouble(node.InnerText, ci.NumberFormat);
                                    }
                                    catch (FormatException)
                                    {
                                        baseType.Max = double.MaxValue;
                                    }
                                    catch (OverflowException)
                                    {
                                        baseType.Max = double.MaxValue;
                                    }
                                    break;
                                case "Alignment":
                                    // Matched on exact text, so a misspelt, lowercase or
                                    // space-padded value silently becomes Auto, the same as "Auto"
                                    // itself.
                                    switch ( node.InnerText)
                                    {
                                        case "OneByte":
                                            baseType.Alignment = TargetAlignment.OneByte;
                                            break;
                                        case "TwoBytes":
                                            baseType.Alignment = TargetAlignment.TwoBytes;
                                            break;
                                        case "FourBytes":
                                            baseType.Alignment = TargetAlignment.FourBytes;
                                            break;
                                        case "EightBytes":
                                            baseType.Alignment = TargetAlignment.EightBytes;
                                            break;
                                        case "SixteenBytes":
                                            baseType.Alignment = TargetAlignment.SixteenBytes;
                                            break;
                                        case "Auto":
                                            baseType.Alignment = TargetAlignment.Auto;
                                            break;
                                        default:
                                            baseType.Alignment = TargetAlignment.Auto;
                                            break;

                                    }
                                    break;
                                case "ByteOrder":
                                    // Unlike Alignment there is no fallback here: any other text
                                    // throws, which ends the whole import and returns no table.
                                    switch (node.InnerText)
                                    {
                                        case "MSB_FIRST":
                                            baseType.ByteOrder = TargetByteOrder.MsbFirst;
                                            break;
                                        case "MSB_LAST":
                                            baseType.ByteOrder = TargetByteOrder.MsbLast;
                                            break;
                                        case "MSW_FIRST_MSB_LAST":
                                            baseType.ByteOrder = TargetByteOrder.MswFirstMsbLast;
                                            break;
                                        case "MSW_LAST_MSB_FIRST":
                                            baseType.ByteOrder = TargetByteOrder.MswLastMsbFirst;
                                            break;
                                        default:
                                            throw new Exception("Value for XML node not supported.");
                                    }
                                    break;
                                case "AtomicAccess":
                                    // Only the exact lowercase "on" and "off" are accepted;
                                    // anything else, including "ON" or an empty value, throws and
                                    // aborts the import in the same way as ByteOrder.
                                    switch (node.InnerText)
                                    {
                                        case "on":
                                            baseType.IsAtomicAccessible = true;
                                            break;
                                        case "off":
                                            baseType.IsAtomicAccessible = false;
                                            break;
                                        default:
                                            throw new Exception("Value for XML node not supported.");
                                    }
                                    break;
                            }
                        }
                        // The indexer is used rather than Add, so a second node of the same kind
                        // replaces the first instead of throwing.
                        targetTypesInfo[baseType.TypeKind] = baseType;
                    }
                }
            return targetTypesInfo;
        }

        #region Private

        /// <summary>
        /// transfer type name to target type
        /// </summary>
        /// <param name="typeName">target type anem</param>
        /// <param name="typeKind">target type kind</param>
        /// <returns>return whether type is supportted</returns>
        private static bool ConvertToTargetType(string typeName, out TargetTypeKind typeKind)
        {
            // Names must equal the TargetTypeKind member names exactly, so "UInt8" maps to UInt8
            // but "UINT8" or "uint8" is rejected; these spellings differ from keys such as "SINT8"
            // used in type-info formulas.
            switch (typeName)
            {
                case "Int8":
                    typeKind = TargetTypeKind.Int8;
                    break;
                case "UInt8":
                    typeKind = TargetTypeKind.UInt8;
                    break;
                case "Int16":
                    typeKind = TargetTypeKind.Int16;
                    break;
                case "UInt16":
                    typeKind = TargetTypeKind.UInt16;
                    break;
                case "Int32":
                    typeKind = TargetTypeKind.Int32;
                    break;
                case "UInt32":
                    typeKind = TargetTypeKind.UInt32;
                    break;
                case "Float32":
                    typeKind = TargetTypeKind.Float32;
                    break;
                case "Float64":
                    typeKind = TargetTypeKind.Float64;
                    break;
                case "Bool":
                    typeKind = TargetTypeKind.Bool;
                    break;
                case "Struct":
                    typeKind = TargetTypeKind.Struct;
                    break;
                default:
                    // The out parameter must be assigned on every path; Int8 carries no meaning
                    // here, because the false result makes the caller skip the node.
                    typeKind = TargetTypeKind.Int8;
                    return false;
            }
            return true;
        }


        /// <summary>
        /// Gets the named property value of an XmlNode
        /// </summary>
        /// <param name="node">XmlNode</param>
        /// <param name="attributeName">name of property to be received</param>
        /// <returns>property as string</returns>
        private static string GetAttributeValue(XmlNode node, string attributeName)
        {
            // Attributes is null for non-element nodes such as text and comments, so these are
            // treated like elements that lack the attribute.
            if (node.Attributes != null)
            {
                XmlAttribute att = node.Attributes[attributeName];
                if (att != null)
                {
                    return att.Value;
                }
            }
            return String.Empty;
        }

        /// <summary>
        /// Finds an child of an XmlNode by a given attribute name and value
        /// </summary>
        /// <param name="node"></param>
        /// <param name="attributeName"></param>
        /// <param name="attributeValue"></param>
        /// <returns></returns>
        private static XmlNode FindChildNodeByAttribute(XmlNode node, string attributeName, string attributeValue)
        {
            // Returns the first matching child in document order; later siblings with the same
            // attribute value are never reached.
            if (!node.HasChildNodes)
            {
                return null;
            }
            foreach (XmlNode child in node.ChildNodes)
            {
                string name = GetAttributeValue(child, attributeName);
                if (name == attributeValue)
                {
                    return child;
                }
            }
            return null;
        }

        #endregion
    }
}
