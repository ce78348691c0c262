/*
 * Builds in-memory catalogs of menu and movie wizard templates by enumerating content through the
 * ACME COM interfaces, and answers lookups from them. ScanTemplates runs under a static lock and
 * tries each generation in AcmeSettings.setting. For each generation it scans menu templates
 * before movie wizard templates, because AddMovieWizardInfo resolves each wizard's default menu
 * from the menu map. Public lookups first call ScanTemplatesWithWaitingUI so that a scan happens
 * on demand, and AbortTemplateScan sets a volatile flag that the scan polls. A count of template
 * files on disk, together with serial number activation events, decides whether a new scan is
 * needed.
 */
using ACME.Interop;
using NAE;
using Ellemex.Framework.Toolkit;
using Elnolin.Sdk;
using Elnolin.Sdk.Dialogs;
using Elnolin.Sdk.Helper;
using Elnolin.Sdk.ViewModels;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Threading;
using System.Windows;
using System.Diagnostics;
using EvdaZa.Helper;
using EvdaZa;
using Ellemex.License;

namespace Ellemex.MovieWizardLibrary
{
  /// <summary>
  /// Holds one movie wizard template, merged by label. AddMovieWizardInfo fills the 4:3 fields from
  /// the variant whose key has bit 0x4 and the 16:9 guid from the variant with bit 0x8, so a label
  /// with only one variant leaves the other guid at its default.
  /// </summary>
  internal class MovieWizardTemplateInfo : IMovieWizardTemplateInfo
  {
    public MovieWizardTemplateInfo() { }
    public string Name { get; set; }
    public string Label { get; set; }
    public string Category { get; set; }
    public bool HasPanZoom { get; set; }
    public string IntroText { get; set; }
    public string OutroText { get; set; }
    public bool HasIntroText { get; set; }
    public bool HasOutroText { get; set; }
    public ulong IntroDuration { get; set; }
    public ulong OutroDuration { get; set; }
    public int Position { get; set; }
    public string PreviewVideoFile { get; set; }
    public string ThumbnailFile { get; set; }
    public _ACMEGUIDplusVariant Guid4By3 { get; set; }
    public _ACMEGUIDplusVariant Guid16By9 { get; set; }
    public IMenuTemplateInfo MenuTemplateInfo4By3SD { get; set; }
    public IMenuTemplateInfo MenuTemplateInfo16By9SD { get; set; }
    public IMenuTemplateInfo MenuTemplateInfo16By9HD { get; set; }
  }

  /// <summary>
  /// One menu template variant, filled by AddMenuTemplateInfo with aspect and quality derived from
  /// bits of variantKey[0].
  /// </summary>
  internal class MenuTemplateInfo : IMenuTemplateInfo
  {
    public _ACMEGUIDplusVariant GuidPlus { get; set; }
    public TemplateAspectRatio AspectRatio { get; set; }
    public TemplateQuality Quality { get; set; }
    public string TemplateFile { get; set; }

    public MenuTemplateInfo() { }
  }

  /// <summary>
  /// Pair passed to SetGenerationAndVersion on an ACME master object.
  /// </summary>
  struct AcmeGeneration
  {
    public UInt16 generation;
    public UInt16 product;

    public AcmeGeneration(UInt16 gen, UInt16 prod)
    {
      generation = gen;
      product = prod;
    }
  }

  /// <summary>
  /// ScanTemplates tries these generations in array order; TemplatePackCheckerAcme.Detect uses only
  /// the first entry.
  /// </summary>
  struct AcmeSettings
  {
    public static AcmeGeneration[] setting = new AcmeGeneration[]{
      new AcmeGeneration(12, 1025),
      new AcmeGeneration(11, 1024)
    };
  }

  /// <summary>
  /// Exported to MEF under both interfaces it implements.
  /// </summary>
  [Export(typeof(ITemplateScanner))]
  [Export(typeof(ITemplateManager))]
  public class TemplateManagerAcme : ITemplateManager, ITemplateScanner
  {
    /// <summary>
    /// Static, so scans from every instance are serialized.
    /// </summary>
    private static object scanSync = new object();
    /// <summary>
    /// Template file count from the last fully successful scan, shared by all instances. It starts
    /// at -1, which no real count equals, so the first scan always runs; the activation handler
    /// sets it to 0 to force a rescan.
    /// </summary>
    private static int lastScannedTemplateFilesCount = -1;

    #region Events

    public event EventHandler<EventArgs> TemplateScanFinished;
    private void RaiseTemplateScanFinished()
    {
      // Copied to a local so that an unsubscribe between the null check and the call cannot leave
      // a null delegate. The sender passed is always null.
      var handler = TemplateScanFinished;

      if (handler != null)
      {
        handler(null, new EventArgs());
      }
    }

    /// <summary>
    /// Raised only after a scan in which every generation succeeded, unlike TemplateScanFinished,
    /// which also fires on skipped, aborted and failed scans.
    /// </summary>
    public event EventHandler<EventArgs> TemplatesScanned;
    private void RaiseTemplatesScanned()
    {
      var handler = TemplatesScanned;

      if (handler != null)
      {
        handler(null, new EventArgs());
      }
    }

    #endregion

    #region ctr

    public TemplateManagerAcme()
    {
      // Subscribes one handler to both activation and inactivation. It does so at once if plugin
      // loading is already complete, and otherwise from the PluginsLoadingCompleted event. If
      // IAppPluginsLoading isn't exported, nothing is subscribed.
      var appLoading = CompositionHelper.Default.
        Container.GetExportedValueOrDefault<IAppPluginsLoading>();
      // In rare occasions, the IAppPluginsLoading is not being exported because the other classes
      // that export this interface finish instantiating before this class gets instantiated.
      if (appLoading != null)
      {
        // If the plugin loading has already finished, then the IAppStore value is exported.
        // Otherwise this instantiation will be reached again when the plugin loading completed
        // event is raised and in this instantiation we'll be able to get the IAppStore
        // and set the event handler.
        if (appLoading.IsPluginsLoadingCompleted)
        {
          var appStore = CompositionHelper.Default.Container.GetExportedValueOrDefault<IAppStore>();

          // In rare occasions, the IAppStore is not being exported either.
          if (appStore != null)
          {
            appStore.SerialNumberActivated += IAppStore_SerialNumberActivated;
            appStore.SerialNumberInactivated += IAppStore_SerialNumberActivated;
          }

          return;
        }

        appLoading.PluginsLoadingCompleted += (sender, e) =>
        {
          var appStore = CompositionHelper.Default.Container.GetExportedValueOrDefault<IAppStore>();

          // In rare occasions, the IAppStore is not being exported either.
          if (appStore != null)
          {
            appStore.SerialNumberActivated += IAppStore_SerialNumberActivated;
            appStore.SerialNumberInactivated += IAppStore_SerialNumberActivated;
          }
        };
      }
    }

    #endregion

    #region fields

    /// <summary>
    /// Menu templates grouped first by bare Guid, then by the full guid plus variant. Null until
    /// the first CleanMaps.
    /// </summary>
    Dictionary<Guid, Dictionary<_ACMEGUIDplusVariant, MenuTemplateInfo>> m_GuidToMenuTemplateInfoMap;
    /// <summary>
    /// Movie wizard template file for each guid plus variant. It is used both to skip variants
    /// already seen and by LoadMovieWizardTemplate.
    /// </summary>
    Dictionary<_ACMEGUIDplusVariant, string> m_GuidToMovieWizardTemplateFileMap;
    /// <summary>
    /// Number of distinct labels seen per category, which feeds MovieWizardTemplateInfo.Position.
    /// </summary>
    Dictionary<string, Int32> categoryToCountMap;
    private Dictionary<Guid, Dictionary<_ACMEGUIDplusVariant, MenuTemplateInfo>> GuidToMenuTemplateFileMap
    {
      get { return m_GuidToMenuTemplateInfoMap; }
    }
    private Dictionary<_ACMEGUIDplusVariant, string> GuidToMovieWizardTemplateFileMap
    {
      get { return m_GuidToMovieWizardTemplateFileMap; }
    }

    /// <summary>
    /// Movie wizard templates keyed by Label. The 4:3 and 16:9 variants of one label share a single
    /// entry.
    /// </summary>
    Dictionary<string, MovieWizardTemplateInfo> labelToMoveWizardTemplateMap;
    private Dictionary<string, MovieWizardTemplateInfo> LabelToMoveWizardTemplateMap
    {
      get { return labelToMoveWizardTemplateMap; }
    }

    /// <summary>
    /// Volatile because AbortTemplateScan may set it from another thread; ScanTemplates resets it
    /// to false when it honors it. A flag set while no scan is running stays set, so the next scan
    /// that gets past the count check stops after clearing the maps.
    /// </summary>
    volatile Boolean aborting;
    public Boolean IsAborting
    {
      get { return aborting; }
    }
    #endregion

    #region functions

    public Boolean Scanned { get; private set; }

    public void AbortTemplateScan()
    {
      aborting = true;
    }

    /// <summary>
    /// Runs ScanTemplates on a pool thread and returns at once; completion is reported only through
    /// the events.
    /// </summary>
    public void StartTemplateScan()
    {
      SimpleTaskThreadPool.QueueUserWorkItem(ScanTemplates);
    }

    /// <summary>
    /// Scans synchronously unless a full scan has already succeeded. On the application's UI thread
    /// the scan runs inside BusyDialog.Process; on any other thread it runs directly and blocks the
    /// caller.
    /// </summary>
    private void ScanTemplatesWithWaitingUI()
    {
      if (!this.Scanned)
      {
        if (Dispatcher.CurrentDispatcher == Application.Current.Dispatcher)
        {
          BusyDialog.Process<object>(() =>
          {
            ScanTemplates();
            return null;
          });
        }
        else
          ScanTemplates();
      }
    }
    
    /// <summary>
    /// Skips work when the on-disk template file count matches the last successful scan, and
    /// otherwise rebuilds all maps from scratch. Example: after a scan of 40 files, a call that
    /// again finds 40 raises TemplateScanFinished and returns, while a call that finds 42 rescans.
    /// </summary>
    public void ScanTemplates()
    {

      lock (scanSync)
      {
        int templateFilesCount = GetTemplateFilesCount();

        // If the template counts are equal, we don't need to scan for templates...
        if (templateFilesCount == lastScannedTemplateFilesCount)
        {
          RaiseTemplateScanFinished();
          return;
        }

        // Scanned is cleared before the maps are replaced, so callers of
        // ScanTemplatesWithWaitingUI scan again if this run does not complete.
        this.Scanned = false;
        CleanMaps();

        // Check if we aborted in the meantime...
        if (aborting)
        {
          aborting = false;
          RaiseTemplateScanFinished();
          return;
        }

        int successCount = 0;

        // Each generation gets its own ACME master and enumerator, but all generations add to the
        // same maps. Because duplicate keys keep their first entry, the earlier generation wins.
        foreach (AcmeGeneration gen in AcmeSettings.setting)
        {
          IACMEmaster acmeMaster = null;
          IACMEenumerateContent acmeEnum = null;

          try
          {
            acmeMaster = new ACMEmasterClass();
            acmeMaster.SetGenerationAndVersion(gen.generation, gen.product);
            acmeMaster.SetLanguageCode(CultureInfo.CurrentUICulture.Name);

            acmeEnum = acmeMaster.GetEnumerateContentInterface();

            // On abort, the COM objects are released and nulled here so that the finally block
            // skips them.
            if (aborting)
            {
              if (acmeEnum != null)
              {
                Marshal.ReleaseComObject(acmeEnum);
                acmeEnum = null;
              }

              if (acmeMaster != null)
              {
                Marshal.ReleaseComObject(acmeMaster);
                acmeMaster = null;
              }

              CleanMaps();
              aborting = false;
              RaiseTemplateScanFinished();

              return;
            }

            // Menu templates must be scanned first, because AddMovieWizardInfo looks up each
            // wizard's default menu in the menu map.
            ScanMenuTemplates(acmeEnum, acmeMaster);
            ScanMovieWizardTemplates(acmeEnum, acmeMaster);

            if (aborting)
            {
              CleanMaps();
              aborting = false;
              RaiseTemplateScanFinished();
              return;
            }

            ++successCount;
          }
          catch (Exception ex)
          {
            // A failure discards everything gathered so far, including results from earlier
            // generations. COM errors then move on to the next generation, while other exceptions
            // propagate after the event has been raised.
            CleanMaps();
            RaiseTemplateScanFinished();
            if (ex.IsComException() == true)
            {
              continue;
            }
            else
            {
              throw;
            }
          }
          finally
          {
            // Runs on success, on failure and on the later abort return, releasing the COM
            // references immediately rather than leaving them to the garbage collector.
            if (acmeEnum != null)
            {
              Marshal.ReleaseComObject(acmeEnum);
              acmeEnum = null;
            }

            if (acmeMaster != null)
            {
              Marshal.ReleaseComObject(acmeMaster);
              acmeMaster = null;
            }
          }
        }

        // The scan is marked done, and the count remembered, only when every generation succeeded;
        // after any failure the next call scans again. Example: with two generations and one COM
        // failure, successCount is 1, so Scanned stays false and TemplatesScanned is not raised.
        if (successCount >= AcmeSettings.setting.Length)
        {
          this.Scanned = true;
          lastScannedTemplateFilesCount = templateFilesCount;
          RaiseTemplateScanFinished();
          RaiseTemplatesScanned();
        }
      }
    }

    /// <summary>
    /// Replaces the maps with new empty dictionaries instead of clearing them, so collections
    /// handed out earlier, such as MovieWizardTemplateInfos, keep their old contents.
    /// </summary>
    private void CleanMaps()
    {
      m_GuidToMenuTemplateInfoMap = new Dictionary<Guid, Dictionary<_ACMEGUIDplusVariant, MenuTemplateInfo>>();
      labelToMoveWizardTemplateMap = new Dictionary<string, MovieWizardTemplateInfo>();
      m_GuidToMovieWizardTemplateFileMap = new Dictionary<_ACMEGUIDplusVariant, string>();
      categoryToCountMap = new Dictionary<string, Int32>();
    }

    /// <summary>
    /// Handles both activation and inactivation. For the listed products it sets the stored count
    /// to 0, so the next ScanTemplates sees a different count and rescans (for example 40 on disk
    /// versus 0). If there are no template files at all, the count is 0 and no rescan happens.
    /// </summary>
    private void IAppStore_SerialNumberActivated(object sender, ActivationEventArgs e)
    {
      if (e == null || e.SerialNumber == null)
        return;

      var productType = e.SerialNumber.GetProduct();

      if (productType == EllemexProductId.MoviewizardDvdMoviebox ||
          productType == EllemexProductId.MoviewizardBlurayMoviebox ||
          productType == EllemexProductId.MoViewizard ||
          productType == EllemexProductId.MoviewizardBluray ||
          productType == EllemexProductId.Platinum)
      {
        lastScannedTemplateFilesCount = 0;
      }
    }

    /// <summary>
    /// Enumerates three menu content types with every variant filter reset and only
    /// signed-and-granted licenses allowed, adding each item through AddMenuTemplateInfo.
    /// Exceptions that IsIORelatedException or IsComException accept are traced and end the menu
    /// scan early without failing the generation; other exceptions propagate.
    /// </summary>
    private void ScanMenuTemplates(IACMEenumerateContent acmeEnum, IACMEmaster acmeMaster)
    {
      try
      {
        ACMEContentType[] acmeContentTypes = new ACMEContentType[] { ACMEContentType.ACME_CONTENT_MENU_TPL, ACMEContentType.ACME_CONTENT_MENU_NTDS, ACMEContentType.ACME_CONTENT_SMART3D_TPL };

        // Resets the include and exclude filters on variant slots 0 to 7 before the license filter
        // narrows the results.
        for (uint v = 0; v < 8; ++v)
        {
          acmeEnum.SetVariantIncludeFilter(v, (UInt16)VariantFilter.ACME_VAR_INCLUDE_NONE);
          acmeEnum.SetVariantExcludeFilter(v, (UInt16)VariantFilter.ACME_VAR_EXCLUDE_NONE);
        }
        acmeEnum.SetLicenseStatusFilter((UInt16)LicenceStatus.ACME_LIC_SIGNED_AND_GRANTED);


        foreach (ACMEContentType contentType in acmeContentTypes)
        {
          bool bIsSmart3D = (contentType == ACMEContentType.ACME_CONTENT_SMART3D_TPL);

          acmeEnum.SetContentType(contentType);
          // Reset rewinds the enumerator for the new content type; Remaining then fixes how many
          // NextOne calls follow.
          acmeEnum.Reset();

          _ACMEGUIDplusVariant guidPlus = new _ACMEGUIDplusVariant();

          uint remaining = acmeEnum.Remaining();
          for (uint i = remaining; i > 0; --i)
          {
            guidPlus = acmeEnum.NextOne();
            AddMenuTemplateInfo(guidPlus, acmeMaster, bIsSmart3D);
          }
        }
      }
      catch (Exception ex)
      {
        if ((ex.IsIORelatedException() == false) && (ex.IsComException() == false))
        {
          throw;
        }
        Trace.TraceError("failed to scan for menu templates");
      }
    }

    /// <summary>
    /// Reads the template's absolute path from ACME metadata, taking it from the MainMenu child
    /// item for Smart3D templates. It then records the template under its bare guid and its full
    /// guid plus variant. Templates whose file is missing are skipped, and a guid plus variant that
    /// is already present keeps its first entry.
    /// </summary>
    private void AddMenuTemplateInfo(_ACMEGUIDplusVariant guidPlus, IACMEmaster acmeMaster, bool bIsSmart3D)
    {
      IACMEmetaData metaData = null;
      IACMEmetaData childmetaData = null;

      string templateFile;
      try
      {
        _ACMEGUIDplusVariant guidPlusParam = guidPlus;
        metaData = acmeMaster.GetRootMetaDataInterface(ref guidPlusParam);
        if (bIsSmart3D)
        {
          childmetaData = (IACMEmetaData)metaData.GetItemByIdentifierUnicode("MainMenu");
          templateFile = (string)childmetaData.GetItemByIdentifierUnicode("AbsolutePath");
        }
        else
        {
          templateFile = (string)metaData.GetItemByIdentifierUnicode("AbsolutePath");
        }
      }
      finally
      {
        if (childmetaData != null)
        {
          Marshal.ReleaseComObject(childmetaData);
          childmetaData = null;
        }

        if (metaData != null)
        {
          Marshal.ReleaseComObject(metaData);
          metaData = null;
        }
      }

      // If the template file doesn't exist, simply do not include it in the list...
      if (!File.Exists(templateFile))
      {
        return;
      }

      if (m_GuidToMenuTemplateInfoMap.ContainsKey(guidPlus.guid) == false)
      {
        m_GuidToMenuTemplateInfoMap.Add(guidPlus.guid, new Dictionary<_ACMEGUIDplusVariant, MenuTemplateInfo>());
      }

      if (m_GuidToMenuTemplateInfoMap[guidPlus.guid].ContainsKey(guidPlus) == false)
      {
        MenuTemplateInfo menuTemplateInfo = new MenuTemplateInfo();

        // Bit 0x4 of the first variant word selects 4:3, and bit 0x2 selects HD. Example: 0x6
        // gives FourByThree HD, and 0x8 gives SixteenByNine SD.
        UInt16 flagg = guidPlus.variantKey[0];
        menuTemplateInfo.GuidPlus = guidPlus;
        menuTemplateInfo.AspectRatio = ((flagg & 0x4) == 0x4) ? TemplateAspectRatio.FourByThree : TemplateAspectRatio.SixteenByNine;
        menuTemplateInfo.Quality = ((flagg & 0x2) == 0x2) ?
          TemplateQuality.HD : TemplateQuality.SD;
        menuTemplateInfo.TemplateFile = templateFile;
        m_GuidToMenuTemplateInfoMap[guidPlus.guid].Add(guidPlus, menuTemplateInfo);
      }
    }

    /// <summary>
    /// Enumerates movie wizard templates with the 3D variant slot set to include or exclude
    /// according to Use3DTemplates, skipping guid plus variant values already mapped. The abort
    /// flag is checked after each item; on abort the method returns with the maps partly filled,
    /// and ScanTemplates then clears them. Exceptions accepted by IsIORelatedException or
    /// IsComException are traced and stop the enumeration.
    /// </summary>
    private void ScanMovieWizardTemplates(IACMEenumerateContent acmeEnum, IACMEmaster acmeMaster)
    {
      try
      {
        for (uint v = 0; v < 8; ++v)
        {
          acmeEnum.SetVariantIncludeFilter(v, (UInt16)VariantFilter.ACME_VAR_INCLUDE_NONE);
          acmeEnum.SetVariantExcludeFilter(v, (UInt16)VariantFilter.ACME_VAR_EXCLUDE_NONE);
        }
        acmeEnum.SetVariantIncludeFilter((UInt32)TemplateVariant.TPLVARPROP_3D, (UInt16) (Ellemex.MovieWizardLibrary.Properties.Settings.Default.Use3DTemplates ? VariantFilter.ACME_VAR_INCLUDE_YES : VariantFilter.ACME_VAR_INCLUDE_NO));
        acmeEnum.SetLicenseStatusFilter((UInt16)LicenceStatus.ACME_LIC_SIGNED_AND_GRANTED);
        acmeEnum.SetContentType(ACMEContentType.ACME_CONTENT_MOVIE_WIZARD_TPL);
        acmeEnum.Reset();

        _ACMEGUIDplusVariant guidPlus = new _ACMEGUIDplusVariant();

        uint remaining = acmeEnum.Remaining();
        for (uint i = remaining; i > 0; --i)
        {
          guidPlus = acmeEnum.NextOne();

          // We've already scanned that one, the acme-interface may deliver variants of templates
          // that are similar in name, so we do not want to scan a template twice...
          if (!GuidToMovieWizardTemplateFileMap.ContainsKey(guidPlus))
          {
            AddMovieWizardInfo(guidPlus, acmeMaster);
          }

          if (aborting)
          {
            return;
          }
        }
      }
      catch (Exception ex)
      {
        if ((ex.IsIORelatedException() == false) && (ex.IsComException() == false))
        {
          throw;
        }
        Trace.TraceError("failed to locate movie wizard template folders");
      }

      // An empty result is only traced; the generation still counts as a success.
      if (labelToMoveWizardTemplateMap.Count < 1)
      {
        Trace.TraceError("no movie wizard templates available");
      }
    }

    /// <summary>
    /// Adds one variant to the entry for its label, creating the entry and counting its category
    /// the first time the label is seen. Bit 0x4 sets the 4:3 guid, durations, position and texts,
    /// and bit 0x8 sets the 16:9 guid; each bit also looks up the matching default menu variants.
    /// The file path is mapped under the variant's guid, and the label entry is added last.
    /// </summary>
    private void AddMovieWizardInfo(_ACMEGUIDplusVariant guidPlus, IACMEmaster acmeMaster)
    {
      IACMEmetaData metaData = null;
      MovieWizardTemplateInfo info = null;

      // first check if we could use the template, soome are not intendet for that purpose:
      if (!((guidPlus.variantKey[0] & 0x4) == 0x4) &&
          !((guidPlus.variantKey[0] & 0x8) == 0x8))
      {
        // Variants that have neither bit 0x4 nor bit 0x8 set are ignored.
        return;
      }

      try
      {
        _ACMEGUIDplusVariant guidPlusParam = guidPlus;
        metaData = acmeMaster.GetRootMetaDataInterface(ref guidPlusParam);
        string templateFile = (string)metaData.GetItemByIdentifierUnicode("AbsolutePath");

        // A missing file throws here, ending this method and leaving the exception to the catch
        // block in ScanMovieWizardTemplates.
        if (!File.Exists(templateFile))
          throw new FileNotFoundException("MovieWizard template not found");

        string label = (string)metaData.GetItemByIdentifierUnicode("Label");

        // An existing label reuses its entry, so a later variant fills the other aspect's fields
        // on the same object.
        if (labelToMoveWizardTemplateMap.ContainsKey(label))
        {
          info = labelToMoveWizardTemplateMap[label];
        }
        else
        {
          info = new MovieWizardTemplateInfo();
          info.Label = label;
          info.Category = (string)metaData.GetItemByIdentifierUnicode("Category");
          // Counts distinct labels per category, since this branch runs only for a new label.
          if (categoryToCountMap.ContainsKey(info.Category))
          {
            ++categoryToCountMap[info.Category];
          }
          else
          {
            categoryToCountMap[info.Category] = 1;
          }

          info.Name = (string)metaData.GetItemByIdentifierUnicode("Name");
        }

        if ((guidPlus.variantKey[0] & 0x4) == 0x4)
        {
          info.Guid4By3 = guidPlus;
          // Durations from the metadata are multiplied by 10,000,000 and truncated; for example,
          // 2.5 becomes 25,000,000.
          info.IntroDuration = (ulong)((double)metaData.GetItemByIdentifierUnicode("IntroDuration") * 10000000.0);
          info.OutroDuration = (ulong)((double)metaData.GetItemByIdentifierUnicode("OutroDuration") * 10000000.0);
          // Position is the category's count at the moment the 4:3 variant is handled. Example:
          // the third new label in a category gets 3 if its 4:3 variant comes right after the
          // label is created; if its 16:9 variant came first, other labels counted in the meantime
          // raise the number.
          info.Position = categoryToCountMap[info.Category];
          info.PreviewVideoFile = (string)metaData.GetItemByIdentifierUnicode("PreviewVideoFile");
          info.ThumbnailFile = (string)metaData.GetItemByIdentifierUnicode("ThumbnailFile");
          info.HasPanZoom = true;
          info.HasIntroText = true;
          info.HasOutroText = true;
          info.IntroText = info.Name;
          info.OutroText = string.Empty;
        }

        if ((guidPlus.variantKey[0] & 0x8) == 0x8)
        {
          info.Guid16By9 = guidPlus;
        }

        // DefaultAuthoringMenu must parse as a Guid; otherwise the Guid constructor throws.
        Guid menuTemplateGuid = new Guid((string)metaData.GetItemByIdentifierUnicode("DefaultAuthoringMenu"));

        if ((guidPlus.variantKey[0] & 0x4) == 0x4)
        {
          // Masks 5, 9 and 10 require all of their bits to be set in the menu variant; 10 includes
          // bit 0x2, which AddMenuTemplateInfo reads as HD. Menus come from this generation's
          // earlier menu scan, and when nothing matches the property is left null.
          info.MenuTemplateInfo4By3SD = GetMenuTemplateInfoFromGuid(menuTemplateGuid, 5u);
        }

        if ((guidPlus.variantKey[0] & 0x8) == 0x8)
        {
          info.MenuTemplateInfo16By9SD = GetMenuTemplateInfoFromGuid(menuTemplateGuid, 9u);
          info.MenuTemplateInfo16By9HD = GetMenuTemplateInfoFromGuid(menuTemplateGuid, 10u);
        }

        if ((guidPlus.variantKey[0] & 0x4) == 0x4)
        {
          // A guid plus variant that is already mapped is traced and ends the method here, before
          // the label is added; if the label already existed, its entry has been updated by then.
          if (m_GuidToMovieWizardTemplateFileMap.ContainsKey(info.Guid4By3))
          {
            Trace.TraceWarning("duplicate guid for movie wizard template:" + info.Guid4By3.guid.ToString());
            return;
          }
          else
          {
            m_GuidToMovieWizardTemplateFileMap.Add(info.Guid4By3, templateFile);
          }
        }

        if ((guidPlus.variantKey[0] & 0x8) == 0x8)
        {
          if (m_GuidToMovieWizardTemplateFileMap.ContainsKey(info.Guid16By9))
          {
            Trace.TraceWarning("duplicate guid for movie wizard template:" + info.Guid16By9.guid.ToString());
            return;
          }
          else
          {
            m_GuidToMovieWizardTemplateFileMap.Add(info.Guid16By9, templateFile);
          }
        }

        // Only new labels are added; an existing label's entry was updated in place.
        if (!labelToMoveWizardTemplateMap.ContainsKey(info.Label))
        {
          labelToMoveWizardTemplateMap.Add(info.Label, info);
        }
      }
      finally
      {
        if (metaData != null)
        {
          Marshal.ReleaseComObject(metaData);
          metaData = null;
        }
      }
    }

    /// <summary>
    /// Returns the first menu under templateGuid whose variantKey[0] contains every bit of
    /// resolutionVariant, following the inner dictionary's enumeration order, or null. Example: a
    /// request for 5 matches a key of 0x5 or 0x7 but not 0x6, since 0x6 &amp; 5 is 4.
    /// </summary>
    private MenuTemplateInfo GetMenuTemplateInfoFromGuid(Guid templateGuid, uint resolutionVariant)
    {
      if (m_GuidToMenuTemplateInfoMap == null)
      {
        return null; // not scanned
      }

      if (m_GuidToMenuTemplateInfoMap.ContainsKey(templateGuid) == false)
      {
        return null; // no templates with that guid
      }

      if (m_GuidToMenuTemplateInfoMap[templateGuid] == null)
      {
        return null;
      }

      foreach (KeyValuePair<_ACMEGUIDplusVariant, MenuTemplateInfo> templateInfoKeyValue in m_GuidToMenuTemplateInfoMap[templateGuid])
      {
        if ((templateInfoKeyValue.Key.variantKey[0] & resolutionVariant) == resolutionVariant)
        {
          return templateInfoKeyValue.Value;
        }
      }

      return null; // no menu with the requested resolution+aspect has been found
    }

    /// <summary>
    /// Counts files matching the menu and movie wizard patterns under the content folder and all
    /// its subfolders; the movie wizard patterns depend on Use3DTemplates. The sum is only compared
    /// with the previous scan's count, so it just has to change when the templates change. A
    /// missing folder yields 0.
    /// </summary>
    private static int GetTemplateFilesCount()
    {
      int count = 0;
      var ellemexContentFolder = SolutionExplorerHelper.EllemexContentFolder;
      if (Directory.Exists(ellemexContentFolder))
      {
        count =
          Directory.GetFiles(ellemexContentFolder, "*.SD.4.3.TPL", System.IO.SearchOption.AllDirectories).Count() +
          Directory.GetFiles(ellemexContentFolder, "*.SD.16.9.TPL", System.IO.SearchOption.AllDirectories).Count() +
          Directory.GetFiles(ellemexContentFolder, "*.HD.16.9.TPL", System.IO.SearchOption.AllDirectories).Count() +
          Directory.GetFiles(ellemexContentFolder, "*.NTDS", System.IO.SearchOption.AllDirectories).Count() +
          Directory.GetFiles(ellemexContentFolder, Ellemex.MovieWizardLibrary.Properties.Settings.Default.Use3DTemplates ? "*_4_3.NMWT" : "*_4_3.NMWTMH", System.IO.SearchOption.AllDirectories).Count() +
          Directory.GetFiles(ellemexContentFolder, "*.SD.4.3.TPL", System.IO.SearchOption.AllDirectories).Count() +
          Directory.GetFiles(ellemexContentFolder, "*.SD.16.9.TPL", System.IO.SearchOption.AllDirectories).Count() +
          Directory.GetFiles(ellemexContentFolder, "*.HD.16.9.TPL", System.IO.SearchOption.AllDirectories).Count() +
          Directory.GetFiles(ellemexContentFolder, "*.NTDS", System.IO.SearchOption.AllDirectories).Count() +
          Directory.GetFiles(ellemexContentFolder, Ellemex.MovieWizardLibrary.Properties.Settings.Default.Use3DTemplates ? "*_16_9.NMWT" : "*_16_9.NMWTMH", System.IO.SearchOption.AllDirectories).Count();
      }

      return count;
    }

    #region Public interface functions

    /// <summary>
    /// Scans if needed, then returns the first entry the label dictionary enumerates, or null when
    /// there are none.
    /// </summary>
    public IMovieWizardTemplateInfo FallbackMovieWizardTemplateInfo
    {
      get
      {
        ScanTemplatesWithWaitingUI();
        return (LabelToMoveWizardTemplateMap.Count > 0) ? LabelToMoveWizardTemplateMap.Values.First() : null;
      }
    }

    /// <summary>
    /// Returns the map's values without scanning first, so it reflects whatever the last scan or
    /// CleanMaps left behind.
    /// </summary>
    public IEnumerable MovieWizardTemplateInfos
    {
      get
      {
        return LabelToMoveWizardTemplateMap.Values;
      }
    }

    /// <summary>
    /// A null or empty label returns null without a lookup.
    /// </summary>
    public IMovieWizardTemplateInfo GetMovieWizardTemplateInfo(string templateLabel)
    {
      ScanTemplatesWithWaitingUI();

      if (String.IsNullOrEmpty(templateLabel) == false && LabelToMoveWizardTemplateMap.ContainsKey(templateLabel) == true)
      {
        return LabelToMoveWizardTemplateMap[templateLabel];
      }

      return null; // no movie wizard template found under this label
    }

    /// <summary>
    /// Loads the file mapped to the exact guid plus variant, so a 16:9 id must match the 16:9
    /// variant's key; unknown ids return null. The movieWizard check runs before the scan.
    /// </summary>
    public EllemexMovieWizard.INeMWTemplate LoadMovieWizardTemplate(_ACMEGUIDplusVariant templateId, EllemexMovieWizard.INeMovieWizard movieWizard)
    {
      if (movieWizard == null)
      {
        throw new ArgumentNullException("movieWizard");
      }

      ScanTemplatesWithWaitingUI();

      if (GuidToMovieWizardTemplateFileMap.ContainsKey(templateId))
      {
        return movieWizard.LoadTemplate(m_GuidToMovieWizardTemplateFileMap[templateId]);
      }

      return null; // no movie wizard template found under this guid
    }

    /// <summary>
    /// Looks up by bare guid, then by the full guid plus variant. If either lookup misses, nothing
    /// is applied and no error is raised.
    /// </summary>
    public void ApplyMenuTemplate(_ACMEGUIDplusVariant templateId, AEProject project, IAEParser parser)
    {
      if (parser == null)
      {
        throw new ArgumentNullException("parser");
      }

      ScanTemplatesWithWaitingUI();

      if (GuidToMenuTemplateFileMap.ContainsKey(templateId.guid) && GuidToMenuTemplateFileMap[templateId.guid].ContainsKey(templateId))
      {
        parser.ApplyTemplate(GuidToMenuTemplateFileMap[templateId.guid][templateId].TemplateFile, project);
      }
    }

    #endregion Public interface functions

    #endregion //functions
  }

  /// <summary>
  /// Asks ACME, using the first configured generation, for the status of two packages, mapping bit
  /// 4 to Missing and bit 2 to Restricted. The checks run in a fixed order: the first package's
  /// restricted state wins over everything, and the second package is consulted only when the first
  /// is neither restricted nor missing. COM failures give Unknown, and other exceptions propagate.
  /// </summary>
  [Export(typeof(ITemplatePackChecker))]
  public class TemplatePackCheckerAcme : ITemplatePackChecker
  {
    public TemplatePackAvailability Detect()
    {
      bool bRestrcited, bMissing, bRestrictedMH, bMissingMH;

      IACMEmaster acmeMaster = null;
      IACMEcontentStatus acmeContentStatus = null;

      try
      {
        acmeMaster = new ACMEmasterClass();
        acmeMaster.SetGenerationAndVersion(AcmeSettings.setting[0].generation, AcmeSettings.setting[0].product);

        acmeContentStatus = acmeMaster.GetContentStatusInterface();

        uint packageStatus4By3 = acmeContentStatus.GetPackageStatus(16386u);
        bMissing = ((packageStatus4By3 & 4u) == 4u);
        bRestrcited = ((packageStatus4By3 & 2u) == 2u);
        uint packageStatus4By3MH = acmeContentStatus.GetPackageStatus(32770u);
        bMissingMH = ((packageStatus4By3MH & 4u) == 4u);
        bRestrictedMH = ((packageStatus4By3MH & 2u) == 2u);
      }
      catch (Exception ex)
      {
        Trace.TraceWarning("unable to check status of movie wizard templates");
        if (ex.IsComException() == true)
        {
          return TemplatePackAvailability.Unknown;
        }
        else
        {
          throw;
        }
      }
      finally
      {
        if (acmeContentStatus != null)
        {
          Marshal.ReleaseComObject(acmeContentStatus);
          acmeContentStatus = null;
        }

        if (acmeMaster != null)
        {
          Marshal.ReleaseComObject(acmeMaster);
          acmeMaster = null;
        }
      }

      if (bRestrcited)
      {
        return TemplatePackAvailability.Restricted;
      }

      if (bMissing)
      {
        return TemplatePackAvailability.Missing;
      }

      if (bRestrictedMH)
      {
        return TemplatePackAvailability.Restricted;
      }

      if (bMissingMH)
      {
        return TemplatePackAvailability.Missing;
      }

      return TemplatePackAvailability.Complete;
    }

  }

  /// <summary>
  /// Not exported; it always reports Complete without querying ACME.
  /// </summary>
  public class TemplatePackChecker : ITemplatePackChecker
  {
    public TemplatePackAvailability Detect()
    {
      return TemplatePackAvailability.Complete;
    }

  }

}
