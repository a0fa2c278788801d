#region Using directives

using torneTec.Common.BasicVarDesc;
using torneTec.SystemDesk.Core.MessageHelper;
using torneTec.SystemDesk.Entities.EcuConfigurations;
using torneTec.SystemDesk.Entities.EntityFoundation;
using torneTec.SystemDesk.Entities.EntityFoundation.Core;
using torneTec.SystemDesk.Entities.SoftwareSystems.InternalBehaviour;

using System.Collections.Generic;
using System.Linq;

#endregion


namespace torneTec.SystemDesk.Components
{
    /// <summary>
    /// Import and export variable description files
    /// </summary>
    public interface IVariableDescriptionServices

    {        
        /// <summary>        
        /// Create a new variable description
        /// </summary>
        /// <returns>returns new variable description</returns>
        VariableDescription CreateNewVariableDescription();
        /// <summary>        
        /// Updates the mapping table of a given entity id to a given variable description
        /// </summary>
        /// <param name="entityId">id of entity which maps to the variable description</param>
        /// <param name="variableDescription">variable description</param>
        void UpdateMappingTable(IBaseElement entityId, VariableDescription variableDescription);
        /// <summary>        
        /// Gets the variable description mapped to given entity id
        /// </summary>
        /// <param name="entityId">Entity id to be asked for variable description</param>
        /// <returns>variable descrition</returns>
        VariableDescription GetVariableDescription(IEntityId entityId);         
        /// <summary>
        /// Gets the variable description for a given ecu configuration
        /// </summary>
        /// <param name="elementId">To query variable description</param>
        /// <returns>variable description name</returns>
        string GetVariableDescriptionName(IBaseElement ecuConfiguration);
        /// <summary>
        /// Gets the symbol names of all symbol links for a software component or ecu configuration
        /// </summary>
        /// <param name="entityId">namespace (inluding ecu configuration and internal behavior) is searched</param>
        /// <param name="element"> ecu configuration </param>
        /// <returns>returns all symbol names defined for a software component's or ecu configuration's namespace</returns>
        List<string> GetSymbolNames(EcuConfiguration ecuConfiguration, IBaseElement element);
        /// <summary>        
        /// Gets all variable names of a given internal behavior
        /// </summary>
        /// <param name="internalBehavior">used to return all symbol names</param>
        /// <returns>return a list of variable names</returns>
        List<string> GetVariableNames(IBaseElement internalBehavior);        
        /// <summary>
        /// Gets static information about given variable
        /// </summary>
        /// <param name="variablePath"> provide full path of variable, delimiter '/', e.g. Folder/Class/Variable</param>
        /// <returns>returns the IVariableInfo object of the given variable path</returns>
        IVariableInfo GetVariableInfo(string variablePath);
        /// <summary>
        /// Gets all variable information on internal behavior 
        /// </summary>
        /// <param name="internalBehavior">e.g. model root</param>
        /// <returns>variable information</returns>
        IVariableInfo[] GetVariableInfo(IBaseElement internalBehavior);
        /// <summary>
        /// Clears all symbol link entities in the namespace closure
        /// </summary>
        /// <param name="internalBehavior">used to clear symbol link defintions</param>
        void Clear(IBaseElement internalBehavior);
        /// <summary>
        /// imports static information from a2l file
        /// </summary>
        /// <param name="internalBehavior">internal behavior to return it's ecu configuration</param>
        /// <param name="a2lFileName">a2l file name imported into internalBehavior's ecu configuration</param>
        /// <returns>The message adapter object for a successfully completed variable description service</returns>
        SubmittedMessageAdapter ImportA2LFile(IInternalBehaviour internalBehavior, string a2lFileName);
        /// <summary>
        /// imports static information from a2l file
        /// </summary>
        /// <param name="internalBehavior">internal behavior to return it's ecu configuration</param>
        /// <param name="a2lFileName">a2l file name imported into internalBehavior's ecu configuration</param>
        /// <returns> The message adapter object for a successfully completed variable description service </returns>
        SubmittedMessageAdapter ImportA2LFile(InternalBehaviourEntityValue internalBehavior, string a2lFileName);       
        /// <summary>
        /// Gets a new instance of a2l export options which contain initial values which may be specified by the user
        /// </summary>
        /// <returns> the a2l export options </returns>
        IA2LExportOptions CreateA2lExportOptions(EcuConfiguration ecuConfiguration);
        /// <summary>
        /// Creates an a2l file depending on the specified export options
        /// </summary>
        /// <param name="options">Previously created a2l export options</param>
        /// <returns>A submitted message adapter object which contains information on the export process</returns>        
        SubmittedMessageAdapter ExportA2LFile(IA2LExportOptions options);
    }    
}
