// Plain stand-in for the host application's entity types. The library's interfaces only name
// these types in their signatures and call no member of them, so each is declared empty here;
// the host application that loads the library brings the real ones.

namespace torneTec.Common.BasicVarDesc
{
    /// <summary>
    /// Stand-in for the host's variable description.
    /// </summary>
    public class VariableDescription
    {
    }
}

namespace torneTec.SystemDesk.Core.MessageHelper
{
    /// <summary>
    /// Stand-in for the host's message adapter.
    /// </summary>
    public class SubmittedMessageAdapter
    {
    }
}

namespace torneTec.SystemDesk.Entities.EcuConfigurations
{
    /// <summary>
    /// Stand-in for the host's ECU configuration.
    /// </summary>
    public class EcuConfiguration
    {
    }
}

namespace torneTec.SystemDesk.Entities.EntityFoundation
{
    /// <summary>
    /// Stand-in for the host's base element.
    /// </summary>
    public interface IBaseElement
    {
    }
}

namespace torneTec.SystemDesk.Entities.EntityFoundation.Core
{
    /// <summary>
    /// Stand-in for the host's entity id.
    /// </summary>
    public interface IEntityId
    {
    }
}

namespace torneTec.SystemDesk.Entities.SoftwareSystems.InternalBehaviour
{
    /// <summary>
    /// Stand-in for the host's internal behaviour.
    /// </summary>
    public interface IInternalBehaviour
    {
    }

    /// <summary>
    /// Stand-in for the host's internal behaviour entity value.
    /// </summary>
    public class InternalBehaviourEntityValue
    {
    }
}

namespace torneTec.SystemDesk.Entities.SoftwareSystems.Datatype
{
    /// <summary>
    /// Stand-in for the host's base type enumeration.
    /// </summary>
    public enum BaseTypeEnum
    {
    }
}
