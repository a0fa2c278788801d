using System;
using System.Collections.Generic;
using System.Text;
using System.Xml;
using System.Text.RegularExpressions;

namespace torneTec.SystemDesk.Components
{
    /// <summary>
    /// provides calculations on variable information
    /// </summary>
    public static partial class VariableCalculation
    {
        #region Public

        /// <summary>
        /// generates initial type info (excluding address offset info)
        /// </summary>
        /// <param name="formula"> string to generate type info </param>
        /// <returns> xml document of type info </returns>
        public static XmlDocument GenerateTypeInfo(string formula)
        {
            // Every result is rooted at a single Typedef element with BaseType STRUCT, because the
            // first token of a formula is always taken as the struct's own name.
            XmlDocument doc = new XmlDocument();
            XmlElement typedef = doc.CreateElement("Typedef");
            doc.AppendChild(typedef);
            //split first part and parts separated by + when parse the formula
            Match match = Regex.Match(formula, @"(\w+)((\s*\+\s*)((\w*)" + BracedMembersPattern + @"(\(\d+\))?(\[\d+\])?))*");
            //first part is specified struct type name
            string typeName = match.Groups[1].Value;
            // This is set before any components are appended so the root attributes come first in
            // the serialized XML.
            typedef.SetAttribute("BaseType", "STRUCT");
            typedef.SetAttribute("SymbolName", typeName);
            //separated parts are components
            if (match.Groups[2].Success)
            {
                // Group 2 repeats once per " + component" part, so its Captures hold each
                // component in order, for example " + UINT8(4)" and " + STRUCT{SINT16}".
                // No Components element is added when the formula has no "+" part, so a bare
                // "MyStruct" yields a Typedef with no children.
                typedef.AppendChild(GenerateComponentInfo(doc, match.Groups[2].Captures));
            }
            return doc;
        }

        /// <summary>
        /// Turns each captured "+ part" into a Typedef child. An empty capture collection still
        /// yields an empty Components element.
        /// </summary>
        private static XmlElement GenerateComponentInfo(XmlDocument doc, CaptureCollection captures)
        {
            XmlElement components = doc.CreateElement("Components");
            //captures splited by + 
            foreach (Capture cap in captures)
            {
                XmlElement typedef = doc.CreateElement("Typedef");
                // Component symbol names are left empty, because only the root carries a name in
                // the formula.
                typedef.SetAttribute("SymbolName", "");
                //split base type, width and mark info when parse each component
                Match comMatch = Regex.Match(cap.Value, @"(\s*\+\s*)?(\w+)(\{.*\})?(\(\d+\))?(\[\d+\])?");                

                // The optional leading "+" is absorbed by group 1, so group 2 is always the bare
                // base type token.
                string specifiedName = comMatch.Groups[2].Value;
                typedef.SetAttribute("BaseType", specifiedName);
                //struct needs to parse recursively if specified struct has sub components
                if (specifiedName.Equals("STRUCT") && comMatch.Groups[3].Success)
                {                                    
                    // The outer braces are removed so that only the inner member list is parsed.
                    Match innerMatch = Regex.Match(comMatch.Groups[3].Value, @"\{(.*)\}");
                    // A " + " is put in front so that the first inner member matches the same
                    // repeated "+ part" pattern as the others; without it, the first member would
                    // be lost.
                    Match structMatch = Regex.Match(" + " +  innerMatch.Groups[1].Value, @"(\s*\+\s*((\w*)" + BracedMembersPattern + @"(\(\d+\))?(\[\d+\])?))*");
                    typedef.AppendChild(GenerateComponentInfo(doc, structMatch.Groups[2].Captures));
                }
                //width info
                if (comMatch.Groups[4].Success)
                {
                    // Only the digits are kept, for example "(4)" becomes "4", which the offset
                    // calculation later reads as the element count.
                    Match widthMatch = Regex.Match(comMatch.Groups[4].Value, @"\((\d+)\)");                    
                    typedef.SetAttribute("Width", widthMatch.Groups[1].Value);
                }
                //mark info
                if (comMatch.Groups[5].Success)
                {
                    // The mark index is stored as digits only, for example "[2]" becomes "2", and
                    // is later multiplied by the element size.
                    Match markMatch = Regex.Match(comMatch.Groups[5].Value, @"\[(\d+)\]");
                    typedef.SetAttribute("Mark", markMatch.Groups[1].Value);
                }
                components.AppendChild(typedef);
            }
            return components;
        }
     
        /// <summary>
        /// generates formula by type info
        /// </summary>
        /// <param name="typeInfo"> type info for son </param>
        /// <returns> formula </returns>
        public static string GenerateAdressFormula(string typeInfo)
        {
            // Any parse or conversion failure is swallowed, and the caller gets an empty formula
            // instead.
            try
            {
                XmlDocument xmldoc = new XmlDocument();
                // External entities and DTDs are not resolved while loading the text.
                xmldoc.XmlResolver = null;
                xmldoc.LoadXml(typeInfo);
                return GenerateAdressFormula(xmldoc);
            }
            catch
            {
                return string.Empty;
            }

        }

        /// <summary>
        /// generates formula by type info
        /// </summary>
        /// <param name="typeInfo"> type info xmldocument object </param>
        /// <returns> formula </returns>
        public static string GenerateAdressFormula(XmlDocument typeInfo)
        {
            // A document without a root element is rejected rather than producing an empty
            // formula.
            if (typeInfo == null || typeInfo.DocumentElement == null)
            {
                throw new ArgumentException("Arguments are insufficient");
            }
            XmlNode typedef = typeInfo.SelectSingleNode("/Typedef");
            if (typedef != null)
            {
                StringBuilder sb = new StringBuilder();
                //first part is specified struct type name
                if (typedef.Attributes != null && typedef.Attributes["SymbolName"] != null)
                {
                    // The root symbol name becomes the leading token, mirroring how
                    // GenerateTypeInfo reads it.
                    sb.Append(typedef.Attributes["SymbolName"].InnerText);
                }
                //the components after +
                String formula = GenerateFormulaForComponents(typedef);
                if (!String.IsNullOrEmpty(formula))
                {
                    // The " + " joiner is added only when components exist, so a struct without
                    // members round-trips to its bare name.
                    sb.Append(" + ").Append(formula);
                }
                return sb.ToString();
            }
            return string.Empty;           
        }

        /// <summary>
        /// generates formula by typedef xml node
        /// </summary>
        /// <param name="typedef"> typedef node in type info </param>
        /// <returns> formula </returns>
        private static string GenerateFormulaForComponents(XmlNode typedef)
        {
            //type info doesn't have this node
            if (typedef == null)
            {
                return string.Empty;
            }
            StringBuilder sb = new StringBuilder();
            //find components node 
            XmlNode components = typedef.SelectSingleNode("Components");

            if (components != null)
            {
                //components nodes
                XmlNodeList xmlNodeList =  components.SelectNodes("Typedef");

                if (xmlNodeList != null)
                {
                    //all components except the first one must be separated by +. the first one in struct must not separated, so can't use foreach
                    for (int index = 0; index < xmlNodeList.Count; index++)
                    {
                        XmlNode comNode = xmlNodeList[index];
                        
                        //get base type info
                        if (comNode.Attributes != null)
                        {
                            // A component without a BaseType attribute makes baseType null, and
                            // the next line then throws.
                            XmlAttribute baseType = (XmlAttribute)comNode.Attributes.GetNamedItem("BaseType");
                                    
                            sb.Append(baseType.Value);
                                
                            //parse sub components
                            if (baseType.Value == "STRUCT")
                            {
                                // Nested struct members are emitted inside braces with no leading
                                // "+", which matches the form GenerateComponentInfo expects when
                                // it parses them back.
                                sb.Append("{").Append(GenerateFormulaForComponents(comNode)).Append("}");
                            }

                            //width info
                            XmlAttribute width = (XmlAttribute)comNode.Attributes.GetNamedItem("Width");
                            if (width != null)
                            {
                                sb.Append("(").Append(width.Value).Append(")");
                            }

                            //mark info
                            XmlAttribute mark = (XmlAttribute)comNode.Attributes.GetNamedItem("Mark");
                            if (mark != null)
                            {
                                sb.Append("[").Append(mark.Value).Append("]");
                            }

                            //separate components by " + ", except after the last component
                            if (index < xmlNodeList.Count - 1)
                            {
                                // The separator goes between members only, so "A + B" never gets a
                                // trailing " + ".
                                sb.Append(" + ");
                            }
                        }                        
                    }
                }
            }
            return sb.ToString();
 
        }

        /// <summary>
        /// calculates offsetAddress and adds offsetAddress attribute for each typedef node
        /// </summary>
        /// <param name="typeInfo">type info</param>
        /// <param name="targetBaseTypes">targetbasetype dictionary</param>
        /// <returns>type info with offset address</returns>
        public static string CalculateAdressInfo(string typeInfo, Dictionary<TargetTypeKind, TargetType> targetBaseTypes)
        {
            // Any load or calculation exception returns the input unchanged, so callers cannot
            // tell failure from a no-op except by comparing.
            try
            {
                XmlDocument xmldoc = new XmlDocument();
                // Entity resolution is disabled here as in the other string overloads.
                xmldoc.XmlResolver = null;
                xmldoc.LoadXml(typeInfo);
                CalculateAdressInfo(xmldoc, targetBaseTypes);
                return xmldoc.InnerXml;
            }
            catch
            {
                return typeInfo;
            }
        }

        /// <summary>
        /// calculates offsetAddress and adds offsetAddress attribute for each typedef node
        /// </summary>
        /// <param name="typeInfo">type info</param>
        /// <param name="targetBaseTypes">targetbasetype dictionary</param>
        public static void CalculateAdressInfo(XmlDocument typeInfo, Dictionary<TargetTypeKind, TargetType> targetBaseTypes)
        {
            if (typeInfo == null || typeInfo.DocumentElement == null)
            {
                throw new ArgumentException("Arguments are insufficient");
            }
            XmlNode structTypedef = typeInfo.SelectSingleNode("/Typedef");

            if (structTypedef != null)
            {
                //if the root element doesn't have basetype attribute, return;
                XmlAttribute baseTypeAttribute = (XmlAttribute)structTypedef.Attributes.GetNamedItem("BaseType");
                if (baseTypeAttribute != null)
                {
                    // Offsets are counted from zero at the root struct and are carried through
                    // every recursive call by reference.
                    uint addressOffset = 0;
                    CalculateAdress(structTypedef, targetBaseTypes, ref addressOffset);
                }
            } 
        }

        /// <summary>
        /// calculates offsetAddress and adds offsetAddress attribute for each typedef node
        /// </summary>
        /// <param name="typedef">typedef element</param>
        /// <param name="targetBaseTypes">targetbasetype dictionary</param>

        /// <param name="addressOffset">address offset before this may be 0</param>
        /// <param name="parentAlignment">alignment of parent node</param>
        /// <param name="parentOffset">offset address of parent node</param>
        private static void CalculateAdress(XmlNode typedef, Dictionary<TargetTypeKind, TargetType> targetBaseTypes, ref uint addressOffset, uint parentAlignment = 0, uint parentOffset = 0)
        {
            // Errors are recorded on the node as an Error attribute instead of being thrown, so
            // siblings are still processed.
            try
            {
                //convert addressOffset to integer multiple of struct alignment
                if (addressOffset > 0 && parentAlignment != 0)
                {
                    // Rounds up to the next multiple of the struct alignment; for example, offset
                    // 5 with alignment 4 becomes 8. An offset of zero is left unchanged.
                    if (addressOffset % parentAlignment != 0)
                    {
                        //size alignment, skip to the next address which is integer multiple of parent alignment
                        addressOffset += parentAlignment - addressOffset % parentAlignment;
                    }
                }

                //get target type of this node
                TargetType currentBaseType = GetTargetBaseType(typedef, targetBaseTypes);
                
                //byte count of this node
                uint byteCount = currentBaseType.NumberOfBits / 8;

                // A struct's byte count comes from its members, not from its NumberOfBits.
                if (currentBaseType.TypeKind == TargetTypeKind.Struct)
                {
                    //if type is STRUCT, byte count must be calculated
                    byteCount = GetStructSize(typedef, targetBaseTypes);
                }

                // A marked element's offset points at the marked array entry; for example, index 3
                // of a 4-byte type adds 12.
                XmlAttribute mark = (XmlAttribute)typedef.Attributes.GetNamedItem("Mark");
                //marked element, calculate by mark.index
                if (mark != null)
                {
                    //none struct type
                    if (currentBaseType.TypeKind != TargetTypeKind.Struct)
                    {
                        // A non-numeric or negative mark makes uint.Parse throw, and the node then
                        // gets an Error attribute.
                        uint index = uint.Parse(mark.Value);
                        uint markedOffset = index * byteCount;
                        ((XmlElement)typedef).SetAttribute("AddressOffset", (parentOffset + addressOffset + markedOffset).ToString());
                        //offset in parent struct moves to mark position
                        parentOffset += markedOffset;                        
                    }
                    //struct type
                    else
                    {
                        // Struct marks use the computed struct size as the stride.
                        uint index = uint.Parse(mark.Value);
                        uint markedOffset = index * byteCount;
                        ((XmlElement)typedef).SetAttribute("AddressOffset", (parentOffset + addressOffset + markedOffset).ToString());
                        //offset in parent struct moves to mark position
                        parentOffset += markedOffset;                         
                    }
                }
                else
                {
                    ((XmlElement)typedef).SetAttribute("AddressOffset", (parentOffset + addressOffset).ToString());
                }                

                //recursively calculate struct components, get components nodes
                XmlNodeList xmlNodeList = typedef.SelectNodes("Components/Typedef");
                // Members inherit parentOffset that includes any mark shift, so nested marks
                // accumulate.
                if (xmlNodeList != null)
                {
                    //max alignment of this struct
                    uint structAlignment = GetMaxAlignment(typedef, targetBaseTypes);                    

                    foreach (XmlNode comTypedef in xmlNodeList)
                    {                        
                        CalculateAdress(comTypedef, targetBaseTypes, ref addressOffset, structAlignment, parentOffset);
                    }
                }

                // A missing Width means a single element.
                uint width = 1;
                XmlAttribute widthAttr =(XmlAttribute) typedef.Attributes.GetNamedItem("Width");
                if (widthAttr != null)
                {
                    width = uint.Parse(widthAttr.Value);
                }

                if (currentBaseType.TypeKind != TargetTypeKind.Struct)
                {
                    // Scalars advance by size times count; for example, UINT16(3) advances by 6.
                    addressOffset = addressOffset + byteCount * width;
                }
                else
                {
                    // For structs, the members' recursion already advanced the offset once, so
                    // only the remaining width minus 1 copies are added. A Width of 0 would
                    // underflow here.
                    addressOffset = addressOffset + byteCount * (width - 1);
                }                
            }
            catch (Exception e)
            {
                ((XmlElement)typedef).SetAttribute("Error", e.Message);
            }
        }

        /// <summary>
        /// get offset of first element with mark attribute
        /// </summary>
        /// <param name="typeInfo">type info</param>
        /// <param name="offset">offset of first mark</param>
        /// <returns>return whether have mark element</returns>
        public static bool GetOffsetOfMarkedElement(string typeInfo, out uint offset)
        {
            try
            {
                XmlDocument xmldoc = new XmlDocument();
                xmldoc.XmlResolver = null;
                xmldoc.LoadXml(typeInfo);
                return GetOffsetOfMarkedElement(xmldoc, out offset);
            }
            catch
            {
                // On any failure the out value is zero and the result is false.
                offset = 0;
                return false;
            }
        }

        /// <summary>
        /// get offset of first element with mark attribute
        /// </summary>
        /// <param name="typeInfo">type info</param>
        /// <param name="offset">offset of first mark</param>
        /// <returns>return whether have mark element</returns>
        public static bool GetOffsetOfMarkedElement(XmlDocument typeInfo, out uint offset)
        {
            offset = 0;
            if (typeInfo == null || typeInfo.DocumentElement == null)
            {
                throw new ArgumentException("Arguments are insufficient");
            }
            XmlNode typedef = typeInfo.SelectSingleNode("/Typedef");
            if (typedef != null)
            {
                // SearchElement returns null when nothing is marked, and false is returned then.
                XmlNode node = SearchElement(typedef);
                XmlAttribute offsetAttribute = node == null ? null : (XmlAttribute)node.Attributes.GetNamedItem("AddressOffset");
                if (offsetAttribute != null)
                {
                    offset = uint.Parse(offsetAttribute.Value);
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// get marked element by depth first search
        /// </summary>
        /// <param name="typedef">typedef node</param>
        /// <returns>the node with mark in it's components, null if not found</returns>
        private static XmlNode SearchElement(XmlNode typedef)
        {
            // Only the first marked member at each level is followed, depth first.
            XmlNodeList xmlNodeList = typedef.SelectNodes("Components/Typedef");
            if (xmlNodeList != null)
            {
                foreach (XmlNode componentTypeDef in xmlNodeList)
                {
                    XmlAttribute mark = (XmlAttribute)componentTypeDef.Attributes.GetNamedItem("Mark");
                    if (mark != null)
                    {
                        XmlNode node = SearchElement(componentTypeDef);
                        if (node != null)
                        {
                            return node;
                        }
                        else
                        {
                            return componentTypeDef;
                        }
                    }
                }
            }
            // No member is marked at this level, so the caller takes the marked node itself.
            return null;               
        }

        /// <summary>
        /// caclulates struct's size
        /// </summary>
        /// <param name="typedef">the typedef node</param>
        /// <param name="targetBaseTypes">targetbasetype dictionary</param>
        /// <returns>size of struct</returns>
        private static uint GetStructSize(XmlNode typedef, Dictionary<TargetTypeKind, TargetType> targetBaseTypes)
        {
            // The size is the sum of member sizes times their Width, each padded up to a multiple
            // of the struct alignment; for example, UINT8(5) plus UINT32 with alignment 4 gives
            // 8 + 4 = 12.
            uint size = 0;
            
            TargetType baseType = GetTargetBaseType(typedef, targetBaseTypes);
            if (baseType.TypeKind == TargetTypeKind.Struct)
            {
                XmlNodeList xmlNodeList = typedef.SelectNodes("Components/Typedef");
                if (xmlNodeList != null)
                {
                    //struct alignment
                    uint structAlignment = GetMaxAlignment(typedef, targetBaseTypes);
                    foreach (XmlNode componentTypeDef in xmlNodeList)
                    {
                        uint componentSize = GetStructSize(componentTypeDef, targetBaseTypes);
                        XmlAttribute widthAttr = (XmlAttribute)componentTypeDef.Attributes.GetNamedItem("Width");
                        if (widthAttr != null)
                        {
                            componentSize *= uint.Parse(widthAttr.Value);
                        }
                        if (componentSize % structAlignment != 0)
                        {
                            componentSize += structAlignment - componentSize % structAlignment;
                        }
                        size += componentSize;
                    }
                }
            }
            else
            {
                size = baseType.NumberOfBits / 8;
            }
            return size;
        }

        /// <summary>
        /// caclulates struct's alignment
        /// </summary>
        /// <param name="typedef">the typedef node</param>
        /// <param name="targetBaseTypes">targetbasetype dictionary</param>
        /// <returns>size of struct</returns>
        private static uint GetMaxAlignment(XmlNode typedef, Dictionary<TargetTypeKind, TargetType> targetBaseTypes)
        {
            // Starts at 1 so that an empty struct still has a nonzero alignment.
            uint maxAlignment = 1;
            
            TargetType baseType = GetTargetBaseType(typedef, targetBaseTypes);
            // Only structs with Auto (0) alignment take the largest alignment of their members; an
            // explicit alignment is used as is.
            if (baseType.TypeKind == TargetTypeKind.Struct && baseType.Alignment == TargetAlignment.Auto)
            {
                XmlNodeList xmlNodeList = typedef.SelectNodes("Components/Typedef");
                if (xmlNodeList != null)
                {
                    foreach (XmlNode componentTypeDef in xmlNodeList)
                    {
                        uint componentAlignment = GetMaxAlignment(componentTypeDef, targetBaseTypes);
                        if (componentAlignment > maxAlignment)
                        {
                            maxAlignment = componentAlignment;
                        }
                    }
                }
            }
            else
            {
                // A scalar with Auto alignment returns 0 here, and alignment checks then treat it
                // as no padding.
                maxAlignment = (byte)baseType.Alignment;
            }
            return maxAlignment;
        }

        /// <summary>
        /// get base type of typedef
        /// </summary>
        /// <param name="typedef">typedef node</param>
        /// <param name="targetBaseTypes">targetBaseTypes dictionary</param>
        /// <returns>target base type</returns>
        private static TargetType GetTargetBaseType(XmlNode typedef, Dictionary<TargetTypeKind, TargetType> targetBaseTypes)
        {
            // A missing BaseType attribute gives null, which callers dereference.
            XmlAttribute baseTypeAttribute = (XmlAttribute)typedef.Attributes.GetNamedItem("BaseType");
            TargetType currentBaseType = null;
            if (baseTypeAttribute != null)
            {
                currentBaseType = GetTargetBaseType(baseTypeAttribute.Value, targetBaseTypes);
            }
            return currentBaseType;
        }

        /// <summary>
        /// transfer string to target base type
        /// </summary>
        /// <param name="type">type string</param>
        /// <param name="targetBaseTypes">target type collection</param>
        /// <returns>target base type</returns>
        private static TargetType GetTargetBaseType(string type, Dictionary<TargetTypeKind, TargetType> targetBaseTypes)
        {
            TargetType tType = null;
            
            // Formula names are mapped through typeDict, while the dictionary is indexed by kind.
            // A kind that is not loaded from the configuration throws KeyNotFoundException.
            if (typeDict.ContainsKey(type))
            {
                tType = targetBaseTypes[typeDict[type]];
            }
            else
            {
                throw new Exception(String.Format("Unsupported target type: {0}.", type));
            }
            return tType;
        }

        /// <summary>
        /// Optional braced member list of a STRUCT part; braces are matched in pairs, so the
        /// part ends at its own closing brace and not at a later struct's.
        /// </summary>
        private const string BracedMembersPattern = @"(\{(?>[^{}]+|\{(?<open>)|\}(?<-open>))*(?(open)(?!))\})?";

        /// <summary>
        /// Transfer type name in type info explicit to target type
        /// </summary>
        static readonly Dictionary<string, TargetTypeKind> typeDict = new Dictionary<string, TargetTypeKind>()
        {
            { "BOOL", TargetTypeKind.Bool },
            { "FLOAT32", TargetTypeKind.Float32},
            { "FLOAT64", TargetTypeKind.Float64},
            { "SINT8", TargetTypeKind.Int8},
            { "SINT16", TargetTypeKind.Int16},
            { "SINT32", TargetTypeKind.Int32},
            { "UINT8", TargetTypeKind.UInt8},
            { "UINT16", TargetTypeKind.UInt16},
            { "UINT32", TargetTypeKind.UInt32},
            { "STRUCT", TargetTypeKind.Struct}
        };
        #endregion
    }
}
