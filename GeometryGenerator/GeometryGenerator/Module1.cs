/*
 * Declares an empty GeometryGenerator namespace block and, under namespace std, a long run of
 * value types marked with NativeCppClass, DebugInfoInPDB and MiscellaneousBits. Each type exposes
 * one static Swap that takes two pointers to its own type and is marked SpecialName. Every Swap
 * body is empty, so a call reads and writes nothing through either pointer, and even null or
 * identical pointers are harmless. The types share no state and need no call order. Because their
 * layout is described as native C++, their size and fields are not visible from managed code here.
 */
using System.Runtime;
using System.Runtime.CompilerServices;
using Microsoft.VisualC;
using std;
using cliext;
using Autodesk.Revit.DB;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.ApplicationServices;

namespace GeometryGenerator
{
}
namespace std
{
    /// <summary>
    /// Swap is empty, so a call leaves both SwappableEr values exactly as they were.
    /// </summary>
    [MiscellaneousBits(64)]
    [DebugInfoInPDB]
    [NativeCppClass]
    internal struct SwappableEr
    {
        [SpecialName]
        public static unsafe void Swap(SwappableEr* first, SwappableEr* second)
        {
        }
    }
    /// <summary>
    /// Same shape as SwappableEr; a call to Swap never dereferences either pointer.
    /// </summary>
    [MiscellaneousBits(64)]
    [DebugInfoInPDB]
    [NativeCppClass]
    internal struct SwappableEt
    {
        [SpecialName]
        public static unsafe void Swap(SwappableEt* first, SwappableEt* second)
        {
        }
    }
    /// <summary>
    /// Its Swap is empty too, so passing null for either argument does nothing.
    /// </summary>
    [MiscellaneousBits(64)]
    [DebugInfoInPDB]
    [NativeCppClass]
    internal struct SwappableEv
    {
        [SpecialName]
        public static unsafe void Swap(SwappableEv* first, SwappableEv* second)
        {
        }
    }
    /// <summary>
    /// Calling Swap with the same pointer twice changes nothing, because the body is empty.
    /// </summary>
    [MiscellaneousBits(64)]
    [DebugInfoInPDB]
    [NativeCppClass]
    internal struct SwappableEx
    {
        [SpecialName]
        public static unsafe void Swap(SwappableEx* first, SwappableEx* second)
        {
        }
    }
    /// <summary>
    /// Its Swap has no body statements, so nothing moves between the two values.
    /// </summary>
    [MiscellaneousBits(64)]
    [DebugInfoInPDB]
    [NativeCppClass]
    internal struct SwappableEz
    {
        [SpecialName]
        public static unsafe void Swap(SwappableEz* first, SwappableEz* second)
        {
        }
    }
    /// <summary>
    /// As with the others, Swap on this type is a no-op over two pointers.
    /// </summary>
    [MiscellaneousBits(64)]
    [DebugInfoInPDB]
    [NativeCppClass]
    internal struct SwappableFb
    {
        [SpecialName]
        public static unsafe void Swap(SwappableFb* first, SwappableFb* second)
        {
        }
    }
    /// <summary>
    /// Swap writes through neither pointer, so a caller cannot rely on it to exchange values.
    /// </summary>
    [MiscellaneousBits(64)]
    [DebugInfoInPDB]
    [NativeCppClass]
    internal struct SwappableFl
    {
        [SpecialName]
        public static unsafe void Swap(SwappableFl* first, SwappableFl* second)
        {
        }
    }
    /// <summary>
    /// Its SpecialName Swap is empty and returns at once.
    /// </summary>
    [MiscellaneousBits(64)]
    [DebugInfoInPDB]
    [NativeCppClass]
    internal struct SwappableFr
    {
        [SpecialName]
        public static unsafe void Swap(SwappableFr* first, SwappableFr* second)
        {
        }
    }
    /// <summary>
    /// Swap neither dereferences nor checks its pointers.
    /// </summary>
    [MiscellaneousBits(64)]
    [DebugInfoInPDB]
    [NativeCppClass]
    internal struct SwappableFx
    {
        [SpecialName]
        public static unsafe void Swap(SwappableFx* first, SwappableFx* second)
        {
        }
    }
    /// <summary>
    /// Swap leaves both pointed-to values unchanged.
    /// </summary>
    [MiscellaneousBits(64)]
    [DebugInfoInPDB]
    [NativeCppClass]
    internal struct SwappableGn
    {
        [SpecialName]
        public static unsafe void Swap(SwappableGn* first, SwappableGn* second)
        {
        }
    }
    /// <summary>
    /// An empty Swap means neither value is read or written.
    /// </summary>
    [MiscellaneousBits(64)]
    [DebugInfoInPDB]
    [NativeCppClass]
    internal struct SwappableGx
    {
        [SpecialName]
        public static unsafe void Swap(SwappableGx* first, SwappableGx* second)
        {
        }
    }
    /// <summary>
    /// Its Swap is an empty static method over two pointers.
    /// </summary>
    [MiscellaneousBits(64)]
    [DebugInfoInPDB]
    [NativeCppClass]
    internal struct SwappableHd
    {
        [SpecialName]
        public static unsafe void Swap(SwappableHd* first, SwappableHd* second)
        {
        }
    }
    /// <summary>
    /// Calling Swap here has no effect on memory.
    /// </summary>
    [MiscellaneousBits(64)]
    [DebugInfoInPDB]
    [NativeCppClass]
    internal struct SwappableHj
    {
        [SpecialName]
        public static unsafe void Swap(SwappableHj* first, SwappableHj* second)
        {
        }
    }
    /// <summary>
    /// Swap does nothing, so even null arguments pass through safely.
    /// </summary>
    [MiscellaneousBits(64)]
    [DebugInfoInPDB]
    [NativeCppClass]
    internal struct SwappableHq
    {
        [SpecialName]
        public static unsafe void Swap(SwappableHq* first, SwappableHq* second)
        {
        }
    }
    /// <summary>
    /// This Swap returns at once without touching either argument.
    /// </summary>
    [MiscellaneousBits(64)]
    [DebugInfoInPDB]
    [NativeCppClass]
    internal struct SwappableJc
    {
        [SpecialName]
        public static unsafe void Swap(SwappableJc* first, SwappableJc* second)
        {
        }
    }
    /// <summary>
    /// Its Swap body is empty, so the order of its arguments does not matter.
    /// </summary>
    [MiscellaneousBits(64)]
    [DebugInfoInPDB]
    [NativeCppClass]
    internal struct SwappableLp
    {
        [SpecialName]
        public static unsafe void Swap(SwappableLp* first, SwappableLp* second)
        {
        }
    }
    /// <summary>
    /// Swap does not dereference either pointer.
    /// </summary>
    [MiscellaneousBits(64)]
    [DebugInfoInPDB]
    [NativeCppClass]
    internal struct SwappableMu
    {
        [SpecialName]
        public static unsafe void Swap(SwappableMu* first, SwappableMu* second)
        {
        }
    }
    /// <summary>
    /// Same empty static Swap as the other types in this namespace.
    /// </summary>
    [MiscellaneousBits(64)]
    [DebugInfoInPDB]
    [NativeCppClass]
    internal struct SwappableMw
    {
        [SpecialName]
        public static unsafe void Swap(SwappableMw* first, SwappableMw* second)
        {
        }
    }
    /// <summary>
    /// Both pointers go unused inside Swap.
    /// </summary>
    [MiscellaneousBits(64)]
    [DebugInfoInPDB]
    [NativeCppClass]
    internal struct SwappableMy
    {
        [SpecialName]
        public static unsafe void Swap(SwappableMy* first, SwappableMy* second)
        {
        }
    }
    /// <summary>
    /// Swap has no statements, so no data moves between the two values.
    /// </summary>
    [MiscellaneousBits(64)]
    [DebugInfoInPDB]
    [NativeCppClass]
    internal struct SwappableNa
    {
        [SpecialName]
        public static unsafe void Swap(SwappableNa* first, SwappableNa* second)
        {
        }
    }
    /// <summary>
    /// Calls to this Swap return without any reads or writes.
    /// </summary>
    [MiscellaneousBits(64)]
    [DebugInfoInPDB]
    [NativeCppClass]
    internal struct SwappableNc
    {
        [SpecialName]
        public static unsafe void Swap(SwappableNc* first, SwappableNc* second)
        {
        }
    }
    /// <summary>
    /// Its Swap is empty, like those on the neighbouring types.
    /// </summary>
    [MiscellaneousBits(64)]
    [DebugInfoInPDB]
    [NativeCppClass]
    internal struct SwappableEp
    {
        [SpecialName]
        public static unsafe void Swap(SwappableEp* first, SwappableEp* second)
        {
        }
    }
    /// <summary>
    /// Passing identical pointers to Swap is a no-op here.
    /// </summary>
    [MiscellaneousBits(64)]
    [DebugInfoInPDB]
    [NativeCppClass]
    internal struct SwappableNu
    {
        [SpecialName]
        public static unsafe void Swap(SwappableNu* first, SwappableNu* second)
        {
        }
    }
    /// <summary>
    /// Swap touches no memory through either argument.
    /// </summary>
    [MiscellaneousBits(64)]
    [DebugInfoInPDB]
    [NativeCppClass]
    internal struct SwappableOg
    {
        [SpecialName]
        public static unsafe void Swap(SwappableOg* first, SwappableOg* second)
        {
        }
    }
    /// <summary>
    /// Its empty Swap leaves both values exactly as they were.
    /// </summary>
    [MiscellaneousBits(64)]
    [DebugInfoInPDB]
    [NativeCppClass]
    internal struct SwappableSl
    {
        [SpecialName]
        public static unsafe void Swap(SwappableSl* first, SwappableSl* second)
        {
        }
    }
    /// <summary>
    /// Neither argument to Swap is read.
    /// </summary>
    [MiscellaneousBits(64)]
    [DebugInfoInPDB]
    [NativeCppClass]
    internal struct SwappableSn
    {
        [SpecialName]
        public static unsafe void Swap(SwappableSn* first, SwappableSn* second)
        {
        }
    }
    /// <summary>
    /// Swap returns without acting on its pointers.
    /// </summary>
    [MiscellaneousBits(64)]
    [DebugInfoInPDB]
    [NativeCppClass]
    internal struct SwappableSp
    {
        [SpecialName]
        public static unsafe void Swap(SwappableSp* first, SwappableSp* second)
        {
        }
    }
    /// <summary>
    /// This type's Swap is an empty static method.
    /// </summary>
    [MiscellaneousBits(64)]
    [DebugInfoInPDB]
    [NativeCppClass]
    internal struct SwappableSr
    {
        [SpecialName]
        public static unsafe void Swap(SwappableSr* first, SwappableSr* second)
        {
        }
    }
    /// <summary>
    /// No statement in Swap reads either pointer.
    /// </summary>
    [MiscellaneousBits(64)]
    [DebugInfoInPDB]
    [NativeCppClass]
    internal struct SwappableSt
    {
        [SpecialName]
        public static unsafe void Swap(SwappableSt* first, SwappableSt* second)
        {
        }
    }
    /// <summary>
    /// Its Swap does nothing with either value.
    /// </summary>
    [MiscellaneousBits(64)]
    [DebugInfoInPDB]
    [NativeCppClass]
    internal struct SwappableTa
    {
        [SpecialName]
        public static unsafe void Swap(SwappableTa* first, SwappableTa* second)
        {
        }
    }
    /// <summary>
    /// Swap is empty, so null arguments cause no fault.
    /// </summary>
    [MiscellaneousBits(64)]
    [DebugInfoInPDB]
    [NativeCppClass]
    internal struct SwappableTe
    {
        [SpecialName]
        public static unsafe void Swap(SwappableTe* first, SwappableTe* second)
        {
        }
    }
    /// <summary>
    /// Calling Swap leaves memory untouched.
    /// </summary>
    [MiscellaneousBits(64)]
    [DebugInfoInPDB]
    [NativeCppClass]
    internal struct SwappableTi
    {
        [SpecialName]
        public static unsafe void Swap(SwappableTi* first, SwappableTi* second)
        {
        }
    }
    /// <summary>
    /// Its Swap body is empty like the rest.
    /// </summary>
    [MiscellaneousBits(64)]
    [DebugInfoInPDB]
    [NativeCppClass]
    internal struct SwappableTn
    {
        [SpecialName]
        public static unsafe void Swap(SwappableTn* first, SwappableTn* second)
        {
        }
    }
    /// <summary>
    /// The last of these types, with the same empty Swap over two pointers.
    /// </summary>
    [MiscellaneousBits(64)]
    [DebugInfoInPDB]
    [NativeCppClass]
    internal struct SwappableUm
    {
        [SpecialName]
        public static unsafe void Swap(SwappableUm* first, SwappableUm* second)
        {
        }
    }
}
