namespace BumbleBee.Properties {
    
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        internal Resources() {
        }
        
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    resourceMan = new global::System.Resources.ResourceManager("BumbleBee.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }
        
        internal static System.Drawing.Bitmap Save { get { return (System.Drawing.Bitmap)ResourceManager.GetObject("Save"); } }
        
        internal static System.Drawing.Bitmap Print { get { return (System.Drawing.Bitmap)ResourceManager.GetObject("Print"); } }
        
        internal static System.Drawing.Bitmap Play { get { return (System.Drawing.Bitmap)ResourceManager.GetObject("Play"); } }
        
        internal static System.Drawing.Bitmap Help { get { return (System.Drawing.Bitmap)ResourceManager.GetObject("Help"); } }
        
        internal static System.Drawing.Bitmap Refresh { get { return (System.Drawing.Bitmap)ResourceManager.GetObject("Refresh"); } }
        
        internal static System.Drawing.Bitmap erase { get { return (System.Drawing.Bitmap)ResourceManager.GetObject("erase"); } }
        
        internal static System.Drawing.Bitmap download { get { return (System.Drawing.Bitmap)ResourceManager.GetObject("download"); } }
        
        internal static System.Drawing.Bitmap upload { get { return (System.Drawing.Bitmap)ResourceManager.GetObject("upload"); } }
        
        internal static System.Drawing.Bitmap verify { get { return (System.Drawing.Bitmap)ResourceManager.GetObject("verify"); } }
        
        internal static System.Drawing.Bitmap Task { get { return (System.Drawing.Bitmap)ResourceManager.GetObject("Task"); } }
    }
}
