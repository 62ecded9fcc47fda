// Stands in for the MATLAB runtime's, the C and C++ runtimes' and Win32's native types that the
// decompiled 005_CyvaNo/src/Module.cs names in its extern signatures. Only pointers to them are
// passed, so they are plain declarations.

public struct array_ref { }
public struct char_buffer { }
public struct ref_count_obj { }
public struct error_info { }
public struct mwString { }
public struct exception { }
public struct _s__ThrowInfo { }
public struct tm { }
public struct HWND__ { }

namespace std
{
	public struct c { }
	public struct cq { }
	public struct ch { }
	public struct cf { }
	public struct ex { }
	public struct gf { }
	public struct ios_base { }
	public struct l { }
}
