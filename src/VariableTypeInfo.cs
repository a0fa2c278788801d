/*
 * Kinds an A2L variable can take, with NotDefined as default.
 */
namespace torneTec.SystemDesk.Components
{    
    public enum VariableTypeInfo
    {
        NotDefined,
        Measurement,
        Caracteristic,
        ValueBlock
    }

}
