/*
 * Exposes named UI strings from the "DataForms.ResourceStrings" resource set embedded in this
 * class's own assembly. One ResourceManager is built on first use by the ResourceManager property
 * and kept in a static field. Every string property asks that manager for the entry whose key is
 * the property's own name, passing the shared Culture value. Setting Culture changes the language
 * of all later lookups at once. Leaving it null makes lookups follow the calling thread's current
 * UI culture.
 */
namespace DataForms
{
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "2.0.0.0"), global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    internal class ResourceStrings
    {
        /// <summary>
        /// Shared manager cached for all lookups; it is null until ResourceManager is first read,
        /// and is then reused for the lifetime of the process.
        /// </summary>
        private static global::System.Resources.ResourceManager resourceMan;

        /// <summary>
        /// Culture passed to every GetString call; it stays null unless Culture is set, and null
        /// makes ResourceManager use the thread's CurrentUICulture.
        /// </summary>
        private static global::System.Globalization.CultureInfo resourceCulture;

        /// <summary>
        /// Empty instance constructor; every member is static, so an instance adds nothing beyond
        /// what the class already offers.
        /// </summary>
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal ResourceStrings()
        {
        }

        /// <summary>
        /// Lazily created manager for this resource set; EditorBrowsable Advanced keeps it out of
        /// ordinary member listings.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                // The first read builds the manager; later reads return the cached object without
                // probing the assembly again.
                if ((resourceMan == null))
                {
                    // The base name must equal the embedded resource's namespace-qualified name,
                    // and the assembly comes from this class, so lookups read the resources built
                    // into it and its satellite assemblies for other cultures.
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("DataForms.ResourceStrings", typeof(ResourceStrings).Assembly);
                    // The field is assigned only after the constructor returns, so it never refers
                    // to a partly built manager.
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        /// <summary>
        /// Lets callers pick a language for these strings alone without changing the thread's
        /// culture.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture
        {
            get
            {
                return resourceCulture;
            }
            // The field is static, so a new value affects every string property read afterwards,
            // from any thread.
            set
            {
                resourceCulture = value;
            }
        }

        /// <summary>
        /// Each property below reads its entry on every access instead of caching the text, so a
        /// change to Culture shows on the next read; GetString returns null when the key is missing
        /// from the chosen culture and all its fallbacks.
        /// </summary>
        internal static string strAccept
        {
            get
            {
                return ResourceManager.GetString("strAccept", resourceCulture);
            }
        }

        internal static string strAdd
        {
            get
            {
                return ResourceManager.GetString("strAdd", resourceCulture);
            }
        }

        internal static string strAddText
        {
            get
            {
                return ResourceManager.GetString("strAddText", resourceCulture);
            }
        }

        internal static string strCancel
        {
            get
            {
                return ResourceManager.GetString("strCancel", resourceCulture);
            }
        }

        internal static string strDataInTable
        {
            get
            {
                return ResourceManager.GetString("strDataInTable", resourceCulture);
            }
        }

        internal static string strDelete
        {
            get
            {
                return ResourceManager.GetString("strDelete", resourceCulture);
            }
        }

        internal static string strDeleteText
        {
            get
            {
                return ResourceManager.GetString("strDeleteText", resourceCulture);
            }
        }

        internal static string strDeletion
        {
            get
            {
                return ResourceManager.GetString("strDeletion", resourceCulture);
            }
        }

        /// <summary>
        /// Single-row wording of the delete confirmation; the multi-row form below is a separate
        /// key and needs its own text in each culture.
        /// </summary>
        internal static string strDoYouWantToDeleteSelectedRow
        {
            get
            {
                return ResourceManager.GetString("strDoYouWantToDeleteSelectedRow", resourceCulture);
            }
        }

        /// <summary>
        /// Multi-row counterpart of the entry above, looked up under its own key.
        /// </summary>
        internal static string strDoYouWantToDeleteSelectedRows
        {
            get
            {
                return ResourceManager.GetString("strDoYouWantToDeleteSelectedRows", resourceCulture);
            }
        }

        internal static string strDoYouWantToUndoSelectedRows
        {
            get
            {
                return ResourceManager.GetString("strDoYouWantToUndoSelectedRows", resourceCulture);
            }
        }

        /// <summary>
        /// The key is looked up exactly as spelled here, so the resource entry must carry the
        /// identical name or the property returns null.
        /// </summary>
        internal static string strDoYouWantToUndoSelecteRow
        {
            get
            {
                return ResourceManager.GetString("strDoYouWantToUndoSelecteRow", resourceCulture);
            }
        }

        internal static string strEdit
        {
            get
            {
                return ResourceManager.GetString("strEdit", resourceCulture);
            }
        }

        internal static string strEditText
        {
            get
            {
                return ResourceManager.GetString("strEditText", resourceCulture);
            }
        }

        internal static string strErrorFillingField
        {
            get
            {
                return ResourceManager.GetString("strErrorFillingField", resourceCulture);
            }
        }

        internal static string strErrorValidatingInputData
        {
            get
            {
                return ResourceManager.GetString("strErrorValidatingInputData", resourceCulture);
            }
        }

        internal static string strField
        {
            get
            {
                return ResourceManager.GetString("strField", resourceCulture);
            }
        }

        internal static string strFilter
        {
            get
            {
                return ResourceManager.GetString("strFilter", resourceCulture);
            }
        }

        internal static string strFind
        {
            get
            {
                return ResourceManager.GetString("strFind", resourceCulture);
            }
        }

        internal static string strInfoText
        {
            get
            {
                return ResourceManager.GetString("strInfoText", resourceCulture);
            }
        }

        /// <summary>
        /// The text is returned as stored; this class performs no formatting or substitution on any
        /// entry.
        /// </summary>
        internal static string strIsLongerThanMaxLength
        {
            get
            {
                return ResourceManager.GetString("strIsLongerThanMaxLength", resourceCulture);
            }
        }

        internal static string strIsNotDefined
        {
            get
            {
                return ResourceManager.GetString("strIsNotDefined", resourceCulture);
            }
        }

        internal static string strIsNotSupported
        {
            get
            {
                return ResourceManager.GetString("strIsNotSupported", resourceCulture);
            }
        }

        internal static string strIsSuccessfullySaved
        {
            get
            {
                return ResourceManager.GetString("strIsSuccessfullySaved", resourceCulture);
            }
        }

        internal static string strMustBeFilled
        {
            get
            {
                return ResourceManager.GetString("strMustBeFilled", resourceCulture);
            }
        }

        internal static string strNewFilter
        {
            get
            {
                return ResourceManager.GetString("strNewFilter", resourceCulture);
            }
        }

        internal static string strNoSelectedRowsForDeletion
        {
            get
            {
                return ResourceManager.GetString("strNoSelectedRowsForDeletion", resourceCulture);
            }
        }

        internal static string strNotCorrectlyFilled
        {
            get
            {
                return ResourceManager.GetString("strNotCorrectlyFilled", resourceCulture);
            }
        }

        /// <summary>
        /// Short unit text, fetched the same way as the others; no pluralisation is applied here.
        /// </summary>
        internal static string strPcs
        {
            get
            {
                return ResourceManager.GetString("strPcs", resourceCulture);
            }
        }

        internal static string strPrint
        {
            get
            {
                return ResourceManager.GetString("strPrint", resourceCulture);
            }
        }

        internal static string strPrinted
        {
            get
            {
                return ResourceManager.GetString("strPrinted", resourceCulture);
            }
        }

        internal static string strReportForTable
        {
            get
            {
                return ResourceManager.GetString("strReportForTable", resourceCulture);
            }
        }

        internal static string strSave
        {
            get
            {
                return ResourceManager.GetString("strSave", resourceCulture);
            }
        }

        internal static string strSaveOperationCompletedSuccessfully
        {
            get
            {
                return ResourceManager.GetString("strSaveOperationCompletedSuccessfully", resourceCulture);
            }
        }

        internal static string strSearchText
        {
            get
            {
                return ResourceManager.GetString("strSearchText", resourceCulture);
            }
        }

        internal static string strType
        {
            get
            {
                return ResourceManager.GetString("strType", resourceCulture);
            }
        }

        internal static string strUndo
        {
            get
            {
                return ResourceManager.GetString("strUndo", resourceCulture);
            }
        }

        /// <summary>
        /// Follows the same pattern as every property above: the key equals the property name and
        /// the shared Culture is passed through.
        /// </summary>
        internal static string strUnexpectedControlType
        {
            get
            {
                return ResourceManager.GetString("strUnexpectedControlType", resourceCulture);
            }
        }
    }
}
