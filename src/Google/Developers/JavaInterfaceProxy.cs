namespace Google.Developers {
    using UnityEngine;

    /// Simple implementation of AndroidJavaProxy - provides a way to
    /// implement callback Binder interfaces.
    public abstract class JavaInterfaceProxy : AndroidJavaProxy {
        /// <summary>
        /// interfaceName is the fully qualified Java interface this proxy implements. Subclasses
        /// add methods matching its callbacks.
        /// </summary>
        public JavaInterfaceProxy(string interfaceName)
            : base(interfaceName) {
        }
    }
}
