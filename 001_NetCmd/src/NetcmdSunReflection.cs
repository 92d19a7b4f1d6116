#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace NetCmd {

  /// <summary>Holder for reflection information generated from Marshal/NetcmdSun.proto</summary>
  public static partial class NetcmdSunReflection {
    #region Descriptor
    /// <summary>
    /// Set by the static constructor in the other part of this partial class (NetcmdSunReflection.Descriptor.cs).
    /// </summary>
    private static pbr::FileDescriptor descriptor;

    /// <summary>File descriptor for Marshal/NetcmdSun.proto</summary>
    public static pbr::FileDescriptor Descriptor {
      get { return descriptor; }
    }
    #endregion
  }
}

#endregion
