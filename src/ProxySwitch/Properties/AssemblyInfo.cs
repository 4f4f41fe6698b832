using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

// Program.Main names its single-instance mutex after this Guid.
[assembly: ComVisible(false)]
[assembly: Guid("6f0c2d3e-8b1a-4c57-9e42-3d5b7a1f0c86")]
[assembly: InternalsVisibleTo("ProxySwitch.Tests")]
