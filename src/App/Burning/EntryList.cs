/*
 * Keeps the chosen paths as BurnParameters entries and, alongside them, a parallel list of parsed
 * sources for the current EntryKind. Adding or removing an entry updates both lists at the same
 * index. Changing the kind clears every source list and rebuilds only the one the new kind
 * selects. Only the five LicenseType values handled in AddSource produce sources; any other kind
 * keeps entries but has no sources.
 */
namespace App.Burning
{

    class EntryList
    {

        public System.Collections.Generic.List<BurnParameters> Entries = new System.Collections.Generic.List<BurnParameters>();

        public System.Collections.Generic.List<TitleText> CdSources = new System.Collections.Generic.List<TitleText>();

        public System.Collections.Generic.List<SubtitleText> DvdSources = new System.Collections.Generic.List<SubtitleText>();

        public System.Collections.Generic.List<DataSource> DataSources = new System.Collections.Generic.List<DataSource>();

        public System.Collections.Generic.List<AudioSource> AudioSources = new System.Collections.Generic.List<AudioSource>();

        public System.Collections.Generic.List<App.Sources.VideoSource> VideoSources = new System.Collections.Generic.List<App.Sources.VideoSource>();

        public LicenseType EntryKind;
        public ValidationResult Store;


        /// <summary>
        /// Changing the kind discards every source list and rebuilds sources for all existing
        /// entries under the new kind, so the entries themselves survive the change.
        /// </summary>
        public int SetKindAndRebuild(LicenseType deProjectType)
        {
            EntryKind = deProjectType;
            RebuildAll();
            return 0;
        }


        public int RebuildAll()
        {
            ClearSources();
            foreach (var item in Entries)
            {
                // Sources are rebuilt from each entry's SourcePath, the path AddEntry was given.
                AddSource(item.SourcePath);
            }
            return 0;
        }


        /// <summary>
        /// Stores the path in a new BurnParameters and adds the matching source, which keeps
        /// Entries and the current kind's source list the same length and order.
        /// </summary>
        public int AddEntry(string strPath)
        {
            var item = new BurnParameters();
            item.SetSourcePath(strPath);
            Entries.Add(item);
            return AddSource(strPath);
        }


        /// <summary>
        /// Removes the same index from Entries and from the current kind's source list, relying on
        /// the alignment that AddEntry and RebuildAll maintain; an out-of-range index makes the
        /// first RemoveAt throw before either list changes.
        /// </summary>
        public int RemoveEntryAt(int index)
        {
            Entries.RemoveAt(index);
            return RemoveSourceAt(index);
        }

        public void ClearEntries()
        {
            Entries.Clear();
            ClearSources();
        }


        /// <summary>
        /// Creates one source of the type the current kind selects and adds it to that kind's list.
        /// The first two kinds store the path as text through SetText, while the other three call
        /// ParseSource, which reads the file's duration. An unmatched kind adds nothing, and the
        /// method returns 0 in every case.
        /// </summary>
        private int AddSource(string strPath)
        {
            if (EntryKind == LicenseType.de_From_Directory1)
            {
                TitleText source = new TitleText();
                source.SetText(strPath);
                CdSources.Add(source);
                return 0;
            }
            if (EntryKind == LicenseType.de_From_Directory2)
            {
                SubtitleText source = new SubtitleText();
                source.SetText(strPath);
                DvdSources.Add(source);
                return 0;
            }
            if (EntryKind == LicenseType.de_From_Directory3)
            {
                DataSource source = new DataSource();
                source.ParseSource(strPath);
                DataSources.Add(source);
                return 0;
            }
            if (EntryKind == LicenseType.de_From_Disc)
            {
                AudioSource source = new AudioSource();
                source.ParseSource(strPath);
                AudioSources.Add(source);
                return 0;
            }
            if (EntryKind == LicenseType.de_From_ISO)
            {
                var source = new App.Sources.VideoSource();
                source.ParseSource(strPath);
                VideoSources.Add(source);
            }
            return 0;
        }


        /// <summary>
        /// Uses the same kind dispatch as AddSource; an unmatched kind removes nothing.
        /// </summary>
        private int RemoveSourceAt(int index)
        {
            if (EntryKind == LicenseType.de_From_Directory1)
            {
                CdSources.RemoveAt(index);
            }
            else if (EntryKind == LicenseType.de_From_Directory2)
            {
                DvdSources.RemoveAt(index);
            }
            else if (EntryKind == LicenseType.de_From_Directory3)
            {
                DataSources.RemoveAt(index);
            }
            else if (EntryKind == LicenseType.de_From_Disc)
            {
                AudioSources.RemoveAt(index);
            }
            else if (EntryKind == LicenseType.de_From_ISO)
            {
                VideoSources.RemoveAt(index);
            }
            return 0;
        }


        /// <summary>
        /// Empties all five lists, not only the current kind's, so no sources from a previous kind
        /// remain after RebuildAll.
        /// </summary>
        private void ClearSources()
        {
            CdSources.Clear();
            DvdSources.Clear();
            DataSources.Clear();
            AudioSources.Clear();
            VideoSources.Clear();
        }
    }
}
