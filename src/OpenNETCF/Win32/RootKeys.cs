/*
 * Win32 predefined registry root key handles, based on uint because 0x80000000 and up exceed int's
 * range.
 */
namespace OpenNETCF.Win32
{
    internal enum RootKeys : uint
    {
        ClassesRoot = 0x80000000,
        CurrentUser = 0x80000001,
        LocalMachine = 0x80000002,
        Users = 0x80000003
    }
}
