/*
 * Loads label templates stored as embedded XML resources of a separately loaded assembly and
 * returns them for a given label info. The assembly is loaded once, lazily, through
 * TemplateAssembly. TemplateResources filters and orders its resource names, and
 * GetTemplatesForAppAndLabel parses each matching resource and either keeps it or refits it to the
 * requested label info.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using DYMO.CrossPlatform.Common;
using DYMO.CrossPlatform.Common.Interfaces;
using DYMO.CrossPlatform.Common.ServiceLocator;
using DYMO.CrossPlatform.Services.Interfaces;
using DYMO.CrossPlatform.Services.ServiceImplementations.LabelApplicationService;
using DYMO.LabelAPI;
using DYMO.LabelAPI.Interfaces;

namespace DYMO.CrossPlatform.Services.ServiceImplementations
{
    /// <summary>
    /// The template labels of the template library (the DYMO.LabelTemplates assembly): its
    /// resources "Templates/{template keyword}/{name}.label", each a label's XML.
    /// </summary>
    [DYMOServiceExport(typeof(ILabelTemplateService))]
    public class LabelTemplateService : ILabelTemplateService
    {
        #region constants

        private const string TEMPLATE_ASSEMBLY = "DYMO.LabelTemplates";

        #endregion

        #region fields

        /// <summary>
        /// Lazy caches the result of the first load, including the null that LoadTemplateAssembly
        /// returns when the file is missing, so a failed load is not retried.
        /// </summary>
        private static readonly Lazy<Assembly> TemplateAssembly = new Lazy<Assembly>(LoadTemplateAssembly);

        #endregion

        #region methods

        /// <summary>
        /// A template made for another label info is fitted to this one unless sameSizeOnly.
        /// Without the template library there are no templates.
        /// </summary>
        public IEnumerableCollection<ILabel<ILayoutManager>> GetTemplatesForAppAndLabel(string templateKeyword, ILabelInfo<IPaperInfo> labelInfo, bool sameSizeOnly)
        {
            var templates = new EnumerableCollection<ILabel<ILayoutManager>>();
            if (labelInfo == null)
                return templates;

            Assembly assembly = TemplateAssembly.Value;
            // When the assembly did not load, TemplateResources yields nothing, so the null
            // assembly is never read here.
            foreach (string resource in TemplateResources(templateKeyword))
            {
                ILabel<ILayoutManager> template;
                using (var reader = new StreamReader(assembly.GetManifestResourceStream(resource)))
                {
                    template = LabelFactory.FromXml(reader.ReadToEnd());
                }

                // The static object.Equals also copes with a template that has no label info. A
                // match is kept as parsed; a mismatch is converted onto a new layout manager for
                // labelInfo only when sameSizeOnly is false, and is dropped otherwise.
                if (Equals(template.LabelInfo, labelInfo))
                    templates.Add(template);
                else if (!sameSizeOnly)
                    templates.Add(LabelFactory.CreateLabelFromExistingLabel(template, new LabelApplication().CreateLayoutManager(labelInfo), labelInfo));
            }
            return templates;
        }

        /// <summary>
        /// True when the template library has templates for the keyword.
        /// </summary>
        internal static bool HasTemplates(string templateKeyword) => TemplateResources(templateKeyword).Any();

        /// <summary>
        /// Matching is ordinal and case-sensitive, and the trailing slash keeps keyword Ship from
        /// matching Templates/Shipping/x.label. Ordinal ordering puts Templates/K/B.label before
        /// Templates/K/a.label because uppercase letters sort first.
        /// </summary>
        private static IOrderedEnumerable<string> TemplateResources(string templateKeyword) =>
            (TemplateAssembly.Value?.GetManifestResourceNames() ?? new string[0])
                .Where(n => n.StartsWith($"Templates/{templateKeyword}/", StringComparison.Ordinal))
                .OrderBy(n => n, StringComparer.Ordinal);

        private static Assembly LoadTemplateAssembly()
        {
            try
            {
                return Assembly.Load(new AssemblyName(TEMPLATE_ASSEMBLY));
            }
            catch (FileNotFoundException e)
            {
                DYMOLog.Error(e);
                return null;
            }
        }

        #endregion
    }
}
