/*
 * Exposes the IrLMP socket option level, 0xff, cast into SocketOptionLevel.
 */
using System.Net.Sockets;
using System.Runtime.InteropServices;

namespace InTheHand.Net.Sockets
{
[ComVisible(true)]
public static class IrDASocketOptionLevel
{
    public const SocketOptionLevel IrLmp = (SocketOptionLevel) 0xff;
}
}
