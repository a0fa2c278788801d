#region Using directives

using System.Collections.Generic;
using System.Linq;

using torneTec.SystemDesk.Entities.EcuConfigurations;

#endregion


namespace torneTec.SystemDesk.Components
{
    /// <summary>
    /// A2L specific export in SystemDesk creates a parameter set (the variable
    /// description) which is bound to your software (as "code properties"). The values
    /// available from within ConfigurationDesk for being exported as "code properties"
    /// are defined by the A2L specific variable description. A2L specific variable
    /// descriptions (or parameter sets) result from previously exported A2L files.
    /// </summary>
    public enum ChoiceCreateVariableDescription
    {
        /// <summary>
        /// EMPTY_VARIABLE_DESCRIPTION is the zero value and therefore the default choice.
        /// </summary>
        EMPTY_VARIABLE_DESCRIPTION,        
        DERIVED_FROM_VARIABLE_DESCRIPTION        
    }    

    /// <summary>
    /// Options of an a2l export
    /// </summary>
    public interface IA2LExportOptions
    {
        /// <summary>
        /// Ecu configuration to be exported
        /// </summary>
        EcuConfiguration EcuConfiguration { get; }
        /// <summary>
        /// Names of the available variable descriptions
        /// </summary>
        string[] VariableDescriptions { get; }
        /// <summary>
        /// Gets whether the given variable description is selected
        /// </summary>
        /// <param name="varDescriptionName">variable description name</param>
        /// <returns>true if selected</returns>
        bool IsVariableDescriptionSelected(string varDescriptionName);
        /// <summary>
        /// Unselects the given variable description
        /// </summary>
        /// <param name="varDescriptionName">variable description name</param>
        void UnselectVariableDescription(string varDescriptionName);
        /// <summary>
        /// Selects the given variable description
        /// </summary>
        /// <param name="varDescriptionName">variable description name</param>
        void SelectVariableDescription(string varDescriptionName);
        /// <summary>
        /// A2L template file
        /// </summary>
        string A2LTemplateFile { get; set; }
        /// <summary>
        /// Path of the a2l file
        /// </summary>
        string A2LFilePath { get; set; }
        /// <summary>
        /// Name of the a2l file
        /// </summary>
        string A2LFileName { get; set; }
        /// <summary>
        /// Available map file parsers
        /// </summary>
        string[] AvailableMapFileParser { get; }
        /// <summary>
        /// Gets the file extension handled by the given map file parser
        /// </summary>
        /// <param name="mapFileParser">map file parser</param>
        /// <returns>file extension</returns>
        string GetMapFileParserFileExtension(string mapFileParser);
        /// <summary>
        /// Selected map file parser
        /// </summary>
        string MapFileParser { get; set; }
        /// <summary>
        /// Path of the map file
        /// </summary>
        string MapFilePath { get; set; }
        /// <summary>
        /// Name of the map file
        /// </summary>
        string MapFileName { get; set; }
        /// <summary>
        /// Flag whether address information is created
        /// </summary>
        bool CreateAddressInfo { get; set; }
        /// <summary>
        /// Flag whether the export is interactive
        /// </summary>
        bool Interactive { get; set; }
        /// <summary>
        /// Selected variable descriptions
        /// </summary>
        List<string> SelectedVariableDescriptions { get; }
        /// <summary>
        /// How the variable description is created
        /// </summary>
        ChoiceCreateVariableDescription ChoiceCreateVariableDescription { get; set; }
        /// <summary>
        /// Module name
        /// </summary>
        string ModuleName { get; set; }
        /// <summary>
        /// Project name
        /// </summary>
        string ProjectName { get; set; }
        /// <summary>
        /// Names of the advanced properties
        /// </summary>
        string[] AdvancedProperties { get; }
        /// <summary>
        /// Sets an advanced property
        /// </summary>
        /// <param name="key">property name</param>
        /// <param name="value">property value</param>
        void SetAdvancedProperty(string key, object value);
        /// <summary>
        /// Validates the options
        /// </summary>
        /// <returns>true if the options are valid</returns>
        bool Validate();
        /// <summary>
        /// Validates the options
        /// </summary>
        /// <returns>errors found</returns>
        ValidationError[] ValidateReturnErrorCode();
        /// <summary>
        /// Flag whether symbol links are exported
        /// </summary>
        bool ExportSymbolLink { get; set; }
        /// <summary>
        /// Flag whether the byte order is exported
        /// </summary>
        bool ExportByteOrder { get; set; }
    }
}
