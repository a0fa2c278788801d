/*
 * Lists the results a check of A2L export options can report; NO_ERROR comes first, so it has
 * value zero and is the enum default.
 */
#region Using directives


using torneTec.SystemDesk.Entities.EcuConfigurations;

#endregion

namespace torneTec.SystemDesk.Components
{
    /// <summary>
    /// Errors found when validating the a2l export options
    /// </summary>
    public enum ValidationError
    {
        NO_ERROR,
        OUTPUT_FILE_NOT_SPECIFIED,
        MAP_FILE_NOT_SPECIFIED,
        MAP_FILE_DOES_NOT_EXIST,
        TEMPLATE_FILE_NOT_SPECIFIED,
        TEMPLATE_FILE_NOT_EXIST,
        MAP_FILE_PARSER_NOT_SPECIFIED,
        MODULE_NAME_IS_ASAP2_KEYWOD,
        PROJECT_NAME_IS_ASAP2_KEYWORD,
    }    
}
