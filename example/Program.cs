#region Using directives

using System;
using System.Collections.Generic;
using System.Xml;

using torneTec.SystemDesk.Components;

#endregion

namespace torneTec.SystemDesk.Components.Example
{
    /// <summary>
    /// Reads a target configuration and lays out an address formula for it, as a host would.
    /// </summary>
    public static class Program
    {
        /// <summary>
        /// Entry point: a target configuration file and an address formula.
        /// </summary>
        /// <param name="args">configuration file name and formula</param>
        /// <returns>0 on success, 1 on an error</returns>
        public static int Main(string[] args)
        {
            if (args.Length != 2)
            {
                Console.Error.WriteLine("usage: Example <target configuration file> <address formula>");
                return 1;
            }
            try
            {
                Dictionary<TargetTypeKind, TargetType> baseTypes = VariableCalculation.ImportTargetTypeInfo(args[0]);
                foreach (TargetType baseType in baseTypes.Values)
                {
                    Console.WriteLine("{0}: {1} bits, alignment {2}, byte order {3}",
                        baseType.TypeKind, baseType.NumberOfBits, baseType.Alignment, baseType.ByteOrder);
                }

                XmlDocument typeInfo = VariableCalculation.GenerateTypeInfo(args[1]);
                string addressInfo = VariableCalculation.CalculateAdressInfo(typeInfo.OuterXml, baseTypes);
                Console.WriteLine("Type info: {0}", addressInfo);
                Console.WriteLine("Formula: {0}", VariableCalculation.GenerateAdressFormula(addressInfo));

                uint offset;
                if (VariableCalculation.GetOffsetOfMarkedElement(addressInfo, out offset))
                {
                    Console.WriteLine("Marked element offset: {0}", offset);
                }
                else
                {
                    Console.WriteLine("Marked element offset: none");
                }
                return 0;
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
                return 1;
            }
        }
    }
}
