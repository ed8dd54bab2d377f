/*
 * Handles a comma-separated type reference made of a class name followed by an assembly name. It
 * can split the reference into its parts and can invoke a named method on a new instance of that
 * type, loaded by reflection. GetAssemblyName and GetClassName both take the text before the first
 * comma as the class name, and the rest is the assembly display name. InvokeMethodUsingReflection
 * checks its three names, loads the assembly, creates the instance and calls the method, and it
 * logs and rethrows any failure.
 */
using System;
using System.Reflection;
using log4net;

namespace Bellanor.Common.Scheduler.Utilities
{
    internal class ReflectionExtension
    {
        private static readonly ILog logger = LogManager.GetLogger(typeof(ReflectionExtension));

        /// <summary>
        /// GetAssemblyName
        /// </summary>
        /// <param name="fullyQualifiedName"></param>
        /// <param name="className"></param>
        /// <returns></returns>
        internal string GetAssemblyName(string fullyQualifiedName, out string className)
        {
            // This check runs before the try block, so its exception is thrown without being
            // logged.
            if (string.IsNullOrEmpty(fullyQualifiedName))
            {
                throw new ArgumentNullException("fullyQualifiedName", "Parameter 'fullyQualifiedName' value is null or empty.");
            }

            string assemblyName = string.Empty;
            try
            {
                string[] nameParts = fullyQualifiedName.Split(",".ToCharArray());
                // Example: "Ns.Job, Ns.Asm, Culture=neutral" loses "Ns.Job," and is trimmed to
                // "Ns.Asm, Culture=neutral", a full display name that Assembly.Load accepts. With
                // no comma, nothing is replaced, so the assembly name equals the whole input,
                // which is also the class name.
                string temp = fullyQualifiedName.Replace((nameParts[0] + ","), "").Trim();
                // The class name is the text before the first comma and is not trimmed, so a
                // leading space in the input stays in it.
                className = nameParts[0];
                assemblyName = temp.Trim();
            }
            catch (Exception ex)
            {
                logger.Error("Error encountered at GetAssemblyName", ex);

                throw;
            }
            return assemblyName;
        }

        /// <summary>
        /// GetClassName
        /// </summary>
        /// <param name="fullyQualifiedName"></param>
        /// <returns></returns>
        internal string GetClassName(string fullyQualifiedName)
        {
            // This check also runs before the try block and is not logged.
            if (string.IsNullOrEmpty(fullyQualifiedName))
            {
                throw new ArgumentNullException("fullyQualifiedName", "Parameter 'fullyQualifiedName' value is null or empty.");
            }

            string className = string.Empty;
            try
            {
                // Split always returns at least one element, so nameParts[0] exists even when the
                // input has no comma.
                string[] nameParts = fullyQualifiedName.Split(",".ToCharArray());
                // Example: "Ns.Job, Ns.Asm" gives "Ns.Job".
                className = nameParts[0];
            }
            catch (Exception ex)
            {
                logger.Error("Error encountered at GetClassName", ex);

                throw;
            }
            return className;
        }

        /// <summary>
        /// InvokeMethodUsingReflection
        /// </summary>
        /// <param name="assemblyName"></param>
        /// <param name="className"></param>
        /// <param name="methodName"></param>
        /// <param name="methodParams"></param>
        internal void InvokeMethodUsingReflection(string assemblyName, string className, string methodName, object[] methodParams)
        {
            try
            {
                //To check if assemblyName, className and methodNames contain values
                if (string.IsNullOrEmpty(assemblyName))
                {
                    // These checks run inside the try block, so their exceptions are logged before
                    // being rethrown.
                    throw new ArgumentNullException("assemblyName", "Parameter 'assemblyName' value is null or empty.");
                }

                if (string.IsNullOrEmpty(className))
                {
                    throw new ArgumentNullException("className", "Parameter 'className' value is null or empty.");
                }

                if (string.IsNullOrEmpty(methodName))
                {
                    throw new ArgumentNullException("methodName", "Parameter 'methodName' value is null or empty.");
                }

                // Assembly.Load takes an assembly display name, not a file path, so the assembly
                // must be resolvable by the running process.
                Assembly assembly = Assembly.Load(assemblyName);

                // Assembly.GetType needs the namespace-qualified name, matches it case-sensitively
                // and returns null when the type is not in the assembly.
                Type type = assembly.GetType(className);

                // GetMethod with only a name finds public methods, and it throws
                // AmbiguousMatchException when the type has more than one overload of that name.
                MethodInfo method = type.GetMethod(methodName);

                // Requires a public parameterless constructor. A new instance is made on every
                // call, so values kept in instance fields do not carry over between invocations.
                object instance = Activator.CreateInstance(type);

                // A null array and an empty array both invoke with no arguments, which suits a
                // parameterless method. Otherwise the count and types in the array must match the
                // target's parameters.
                if (methodParams == null || methodParams.Length == 0)
                {
                    method.Invoke(instance, null);
                }
                else
                {
                    method.Invoke(instance, methodParams);
                }

            }
            catch (Exception ex)
            {
                // Exceptions thrown inside the invoked method arrive wrapped in
                // TargetInvocationException, and they are logged and rethrown in that form.
                logger.Error("Error encountered at InvokeMethodUsingReflection", ex);

                throw;
            }
        }
    }
}
