// Stand-in for InDesign Server: binds the library's interfaces to the stand-in's classes at run time.
// out.cs marks _Application and the enums as embedded interop types, which no other assembly can
// compile against, so, as through IDispatch, every call is matched to the stand-in object's member of
// the same name; enum values cross as their names.
using System;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;

namespace InDesignServer.StandIn
{
    /// <summary>
    /// A library interface served by a stand-in object.
    /// </summary>
    public class Dispatch : DispatchProxy
    {
        /// <summary>
        /// DISP_E_MEMBERNOTFOUND: the stand-in has no such member.
        /// </summary>
        private const int MemberNotFound = unchecked((int)0x80020003);

        /// <summary>
        /// The stand-in object.
        /// </summary>
        internal object Target { get; private set; }

        /// <summary>
        /// Serve a stand-in object as one of the library's InDesignServer interfaces.
        /// </summary>
        /// <param name="interfaceName">The interface's name, such as "Document"</param>
        /// <param name="target">The stand-in object</param>
        /// <returns>An object of that interface</returns>
        internal static object Wrap(string interfaceName, object target)
        {
            return Wrap(typeof(Document).Assembly.GetType("InDesignServer." + interfaceName, true), target);
        }

        /// <summary>
        /// Serve a stand-in object as an interface.
        /// </summary>
        /// <param name="interfaceType">The interface</param>
        /// <param name="target">The stand-in object</param>
        /// <returns>An object of that interface</returns>
        private static object Wrap(Type interfaceType, object target)
        {
            Dispatch dispatch = (Dispatch)Create(interfaceType, typeof(Dispatch));
            dispatch.Target = target;
            return dispatch;
        }

        /// <summary>
        /// Call the stand-in object's member of the same name.
        /// </summary>
        /// <param name="targetMethod">The interface member called</param>
        /// <param name="args">Its arguments</param>
        /// <returns>The result, served as the member's return type</returns>
        protected override object Invoke(MethodInfo targetMethod, object[] args)
        {
            MethodInfo method = Target.GetType().GetMethod(targetMethod.Name, BindingFlags.Public | BindingFlags.Instance);
            if (method == null)
            {
                throw new COMException(string.Format("The InDesign Server stand-in has no member '{0}'", targetMethod.Name), MemberNotFound);
            }
            object[] arguments = args.Select(Unwrap).ToArray();
            object result = method.Invoke(Target, BindingFlags.DoNotWrapExceptions, null, arguments, null);
            if (result != null && targetMethod.ReturnType.IsEnum)
            {
                return Enum.Parse(targetMethod.ReturnType, (string)result);
            }
            if (result != null && targetMethod.ReturnType.IsInterface)
            {
                return Wrap(targetMethod.ReturnType, result);
            }
            return result;
        }

        /// <summary>
        /// An argument as the stand-in takes it: its object for a served one, a name for an enum value,
        /// null for Missing.
        /// </summary>
        /// <param name="argument">The argument</param>
        /// <returns>The argument for the stand-in</returns>
        private static object Unwrap(object argument)
        {
            Dispatch dispatch = argument as Dispatch;
            if (dispatch != null)
            {
                return dispatch.Target;
            }
            if (argument == Missing.Value)
            {
                return null;
            }
            return argument is Enum ? argument.ToString() : argument;
        }
    }
}
