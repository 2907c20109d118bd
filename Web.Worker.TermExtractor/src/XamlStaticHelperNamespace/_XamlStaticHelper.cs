/*
 * Supplies the XamlSchemaContext that the activities' InitializeComponent methods use to read
 * their embedded XAML. The context is built from a fixed list of framework assemblies plus this
 * assembly. It is held only through a weak reference, so it is rebuilt on demand after the garbage
 * collector reclaims it. The assembly list itself is loaded once and kept in a static field. Each
 * assembly is first loaded by its full strong name and, if that fails, by simple name and public
 * key token alone.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Xaml;
using Web.Worker.TermExtractor.Data.Core;
using Web.Worker.TermExtractor.Data.Core.Activities;

namespace XamlStaticHelperNamespace {
    internal class _XamlStaticHelper {

        /// <summary>
        /// Weak so the context can be collected once no loader holds it; SchemaContext then makes a
        /// new one from the same assembly list.
        /// </summary>
        private static System.WeakReference schemaContextField;
        
        private static System.Collections.Generic.IList<System.Reflection.Assembly> assemblyListField;
        
        internal static System.Xaml.XamlSchemaContext SchemaContext {
            get {
                System.Xaml.XamlSchemaContext schemaContext = null;
                if ((schemaContextField != null)) {
                    // Target is read once into a local, so a collection between the null check and
                    // the return cannot yield null.
                    schemaContext = ((System.Xaml.XamlSchemaContext)(schemaContextField.Target));
                    if ((schemaContext != null)) {
                        return schemaContext;
                    }
                }
                if ((AssemblyList.Count > 0)) {
                    schemaContext = new System.Xaml.XamlSchemaContext(AssemblyList);
                }
                else {
                    schemaContext = new System.Xaml.XamlSchemaContext();
                }
                schemaContextField = new System.WeakReference(schemaContext);
                return schemaContext;
            }
        }
        
        internal static System.Collections.Generic.IList<System.Reflection.Assembly> AssemblyList {
            get {
                // Filled on first access and reused by every later call, including each rebuild of
                // the schema context.
                if ((assemblyListField == null)) {
                    assemblyListField = LoadAssemblies();
                }
                return assemblyListField;
            }
        }
        
        private static System.Collections.Generic.IList<System.Reflection.Assembly> LoadAssemblies() {
            // The list holds one entry per Load call plus this assembly, so types declared here
            // resolve in the XAML alongside framework types.
            System.Collections.Generic.IList<System.Reflection.Assembly> returnAssemblyList = new System.Collections.Generic.List<System.Reflection.Assembly>();
            returnAssemblyList.Add(Load("Microsoft.CSharp, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a"));
            returnAssemblyList.Add(Load("mscorlib, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b77a5c561934e089"));
            returnAssemblyList.Add(Load("System.Activities, Version=4.0.0.0, Culture=neutral, PublicKeyToken=31bf3856ad364e35"));
            returnAssemblyList.Add(Load("System.Core, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b77a5c561934e089"));
            returnAssemblyList.Add(Load("System.Data, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b77a5c561934e089"));
            returnAssemblyList.Add(Load("System, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b77a5c561934e089"));
            returnAssemblyList.Add(Load("System.Runtime.Serialization, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b77a5c561934e089"));
            returnAssemblyList.Add(Load("System.ServiceModel.Activities, Version=4.0.0.0, Culture=neutral, PublicKeyToken=31bf3856ad364e35"));
            returnAssemblyList.Add(Load("System.ServiceModel.Channels, Version=4.0.0.0, Culture=neutral, PublicKeyToken=31bf3856ad364e35"));
            returnAssemblyList.Add(Load("System.ServiceModel, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b77a5c561934e089"));
            returnAssemblyList.Add(Load("System.Web.ApplicationServices, Version=4.0.0.0, Culture=neutral, PublicKeyToken=31bf3856ad364e35"));
            returnAssemblyList.Add(Load("System.Web, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a"));
            returnAssemblyList.Add(Load("System.Web.DynamicData, Version=4.0.0.0, Culture=neutral, PublicKeyToken=31bf3856ad364e35"));
            returnAssemblyList.Add(Load("System.Web.Entity, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b77a5c561934e089"));
            returnAssemblyList.Add(Load("System.Xaml, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b77a5c561934e089"));
            returnAssemblyList.Add(Load("System.Xml, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b77a5c561934e089"));
            returnAssemblyList.Add(Load("System.Xml.Linq, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b77a5c561934e089"));
            returnAssemblyList.Add(Assembly.GetExecutingAssembly());
            return returnAssemblyList;
        }
        
        private static System.Reflection.Assembly Load(string assemblyNameVal) {
            System.Reflection.AssemblyName assemblyName = new System.Reflection.AssemblyName(assemblyNameVal);
            byte[] publicKeyToken = assemblyName.GetPublicKeyToken();
            System.Reflection.Assembly returnAssembly = null;
            try {
                // Any failure to bind the exact name, version and culture falls through to the
                // catch.
                returnAssembly = System.Reflection.Assembly.Load(assemblyName.FullName);
            }
            catch (System.Exception ) {
                // Retries with only the simple name and the original public key token, dropping
                // version and culture so a different installed version with the same signing key
                // can still bind; if this load also fails, its exception propagates to the caller.
                System.Reflection.AssemblyName newAssemblyName = new System.Reflection.AssemblyName(assemblyName.Name);
                if ((publicKeyToken != null)) {
                    newAssemblyName.SetPublicKeyToken(publicKeyToken);
                }
                returnAssembly = System.Reflection.Assembly.Load(newAssemblyName);
            }
            return returnAssembly;
        }
    }
}
