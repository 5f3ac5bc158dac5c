/*
 * Loads sprite sheets embedded in the assembly as manifest resources, cuts them into rectangles
 * and keeps the pieces in thirteen dictionaries, one per category, keyed by int id. Each Load
 * method first clears its category, which releases the old native buffers through Ddraw. It then
 * gets its sheet from LoadBitmap and cuts pieces at fixed coordinates through an insert method and
 * BaseI, before disposing the sheet. Ids come either from the shared index counter or from casting
 * a Constants enum value, and the Get methods look those ids up again. A category must be loaded
 * before it is read. LoadMNumbersLetters also writes into the NumLetts and GNumLetts categories,
 * so it has to follow their loaders; Dispose empties every category.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using Tetra_Master.Resources.Engine;
using System.Reflection;

namespace Tetra_Master.Resources
{
    /// <summary>
    /// A single instance owns every sprite it creates: callers receive shared RImage objects and
    /// never a copy, and those objects stop being valid once their category is cleared or reloaded.
    /// </summary>
    public class gameResources
    {
        /// <summary>
        /// Scratch counter shared by Clear and the loaders. Clear uses it as the write position in
        /// its key array and leaves it at the old entry count. For that reason each loader that
        /// numbers its pieces sets it back to 0 only after calling Clear. The loaders then use it
        /// as the next id and advance it after each insert.
        /// </summary>
        int index;
        /// <summary>
        /// Each category dictionary maps an id to the RImage cut for it. Dictionary.Add throws on a
        /// duplicate key, so a category has to be emptied before it is filled again, which every
        /// loader does as its first step.
        /// </summary>
        Dictionary<int, RImage> mCards = new Dictionary<int, RImage>();
        Dictionary<int, RImage> mWindows = new Dictionary<int, RImage>();
        Dictionary<int, RImage> mAnimation = new Dictionary<int, RImage>();
        Dictionary<int, RImage> mCardFeatures = new Dictionary<int, RImage>();
        Dictionary<int, RImage> mCardBacks = new Dictionary<int, RImage>();
        Dictionary<int, RImage> mDuelInfo = new Dictionary<int, RImage>();
        Dictionary<int, RImage> mSelectionItems = new Dictionary<int, RImage>();
        Dictionary<int, RImage> mGridItems = new Dictionary<int, RImage>();
        Dictionary<int, RImage> mScoreNumbers = new Dictionary<int, RImage>();
        /// <summary>
        /// mNumLetts and mGNumLetts are filled by their own loaders, but each also receives one
        /// extra entry from LoadMNumbersLetters, cut from the Mini sheet.
        /// </summary>
        Dictionary<int, RImage> mNumLetts = new Dictionary<int, RImage>();
        Dictionary<int, RImage> mGNumLetts = new Dictionary<int, RImage>();
        Dictionary<int, RImage> mMNumLetts = new Dictionary<int, RImage>();
        Dictionary<int, RImage> mWindowNames = new Dictionary<int, RImage>();
        /// <summary>
        /// One instance creates the native buffer for every piece in BaseI and releases those
        /// buffers again in Clear, so creation and release of all sprites pass through this object.
        /// </summary>
        GdiGraphics Ddraw = new GdiGraphics();
        /// <summary>
        /// Nothing is loaded at construction. Every dictionary starts empty, and every getter
        /// throws KeyNotFoundException until the matching Load method has run.
        /// </summary>
        public gameResources()
        {
        }
        public void Dispose()
        {
            // Passes the ids 0 to 13 to Clear. Any id that matches no case in Clear's switch
            // leaves its dictionary unselected and is skipped by the null check there. The
            // dictionaries stay usable afterwards, so a loader may be called again to refill its
            // category.
            for (int i = 0; i < 14; i++)
            {
                Clear((Constants.Clear)i);
            }
        }
        void Clear(Constants.Clear id)
        {
            // Forwarding overload. The int overload casts the value back to Constants.Clear to
            // pick the dictionary.
            Clear((int)id);
        }
        void Clear(int id)
        {
            // m stays null for an id that no case matches, and the method then returns without
            // touching the index field or any dictionary.
            Dictionary<int, RImage> m = null;
            switch ((Constants.Clear)id)
            {
                case Constants.Clear.Cards: m = mCards; break;
                case Constants.Clear.Windows: m = mWindows; break;
                case Constants.Clear.AnimationItems: m = mAnimation; break;
                case Constants.Clear.CardFeatures: m = mCardFeatures; break;
                case Constants.Clear.Cardbacks: m = mCardBacks; break;
                case Constants.Clear.DuelInfo: m = mDuelInfo; break;
                case Constants.Clear.SelectionItems: m = mSelectionItems; break;
                case Constants.Clear.GridItems: m = mGridItems; break;
                case Constants.Clear.ScoreNumbers: m = mScoreNumbers; break;
                case Constants.Clear.NumLetts: m = mNumLetts; break;
                case Constants.Clear.GNumLetts: m = mGNumLetts; break;
                case Constants.Clear.MNumLetts: m = mMNumLetts; break;
                case Constants.Clear.WindowNames: m = mWindowNames; break;
            }
            if (m == null) return;
            // An empty category, such as one never loaded, returns here and leaves index
            // unchanged.
            if (m.Count == 0) return;
            // The keys are copied into an array first, using the shared index field as the write
            // position, and every entry is then looked up again by key. For example, a card
            // dictionary with keys 0 to 99 gives lst = {0 … 99} in enumeration order, and index
            // ends at 100.
            int[] lst = new int[m.Count];
            index = 0;
            foreach (KeyValuePair<int, RImage> kvp in m)
            {
                lst[index] = kvp.Key;
                index++;
            }
            {
                for (int i = 0; i < lst.Length; i++)
                {
                    // Each entry's ImageData is handed back to Ddraw before the entries are
                    // dropped. This way the buffers made in BaseI are released through the same
                    // object that created them, not just left unreferenced.
                    Ddraw.DisposeBuffer(m[lst[i]].ImageData);
                }
                // After this the same ids can be added again, which each loader does right after
                // calling Clear.
                m.Clear();
            }
        }
        /// <summary>
        /// Looks for a manifest resource named namespace + ".Images." + leaf_name + ".ico", where
        /// the assembly and namespace come from the runtime type of this object. For a leaf "Game"
        /// in namespace Tetra_Master.Resources, the name sought is
        /// "Tetra_Master.Resources.Images.Game.ico". On a match the resource stream is wrapped in
        /// an Icon and returned.
        /// </summary>
        public Icon LoadIcon(string leaf_name)
        {
            string[] extensionList = { ".ico" };
            try
            {
                Type type = this.GetType();
                if (type != null)
                {
                    Assembly assembly = type.Assembly;
                    string[] lRes_list = assembly.GetManifestResourceNames();
                    string full_root = type.Namespace + ".Images.";
                    foreach (string extension in extensionList)
                    {
                        try
                        {
                            string full_resource_name = full_root + leaf_name + extension;

                            foreach (string resource_name in lRes_list)
                            {
                                // The == comparison is ordinal and case-sensitive, so leaf_name
                                // must match the embedded name exactly, letter case included.
                                if (resource_name == full_resource_name)
                                {
                                    Icon ripIcon = new Icon(assembly.GetManifestResourceStream(full_resource_name));
                                    if (ripIcon != null) return ripIcon;
                                }
                            }
                        }
                        catch (Exception ) { }
                    }
                }
            }
            catch (Exception) { }
            // Reached when no resource matched or every attempt threw. Trace.Assert reports the
            // message through the trace listeners, and the method then returns null.
            Trace.Assert(false, "Can't find icon '" + leaf_name + "' in resources!");
            return null;
        }
        /// <summary>
        /// Same lookup as LoadIcon, but it tries ".png", then ".jpg", then ".gif" and returns the
        /// first resource whose full name matches exactly. For leaf "CardGrid" the first name tried
        /// is "Tetra_Master.Resources.Images.CardGrid.png". The caller owns the returned Bitmap,
        /// and every loader in this class disposes it once its pieces have been cut out.
        /// </summary>
        public Bitmap LoadBitmap(string leaf_name)
        {
            string[] extensionList = { ".png",".jpg",".gif" };
            try
            {
                Type type = this.GetType();
                if (type != null)
                {
                    Assembly assembly = type.Assembly;
                    string[] lRes_list = assembly.GetManifestResourceNames();
                    string full_root = type.Namespace + ".Images.";
                    foreach (string extension in extensionList)
                    {
                        try
                        {
                            string full_resource_name = full_root + leaf_name + extension;

                            foreach (string resource_name in lRes_list)
                            {
                                // Extensions are tried in list order, so when both a .png and a
                                // .jpg exist under the same leaf name, the .png is the one
                                // returned.
                                if (resource_name == full_resource_name)
                                {
                                    Bitmap imageData = new Bitmap(assembly.GetManifestResourceStream(full_resource_name));
                                    if (imageData != null) return imageData;
                                }
                            }
                        }
                        catch (Exception ) { }
                    }
                }
            }
            catch (Exception) { }
            // None of the loaders checks the result for null. A sheet that cannot be found
            // therefore ends in an exception inside the loader, at the latest when it calls
            // Dispose on the null reference.
            Trace.Assert(false, "Can't find bitmap '" + leaf_name + "' in resources!");
            return null;
        }
        /// <summary>
        /// Reports whether every sheet named in chkList is embedded as a ".png" resource. It
        /// returns 3 when all of them are found. It returns 0 when any is missing and no exception
        /// occurred, and 1 or 2 when an exception was caught in the inner or outer block before the
        /// scan finished.
        /// </summary>
        public int CheckImages()
        {
            int returnVal = 0;
            int count = 0;
            // Each name is compared case-sensitively with the resource names, so entries such as
            // "cardStats" must keep exactly the case of the embedded file.
            string[] chkList = { "Animation", "BaseBackground", "BattleStats", "BlueStatic", "CardBacks", "CardGrid", "CardSelectionItems", "cardStats", "GameBackground", "GNumLetts", "GridItems", "Mini", "NumLetts", "ScoreNumbers", "WindowItems", "WindowNames" };
            // s receives the names that were found, in chkList order, because chkList drives the
            // outer loop. A missing name shifts every later find one slot to the left, so the
            // position-by-position comparison below fails.
            string[] s = new string[chkList.Length];
            string extension = ".png";
            try
            {
                Type type = this.GetType();
                if (type != null)
                {
                    Assembly assembly = type.Assembly;
                    string[] lRes_list = assembly.GetManifestResourceNames();
                    string full_root = type.Namespace + ".Images.";
                    try
                    {
                        string full_resource_name;
                        foreach (string chkName in chkList)
                        {
                            full_resource_name = full_root + chkName + extension;
                            // All resource names are scanned for each entry, and count advances
                            // only on an exact match. Since manifest resource names are unique,
                            // each entry adds at most one find.
                            foreach (string resource_name in lRes_list)
                            {
                                if (resource_name == full_resource_name)
                                {
                                    s[count] = chkName;
                                    count++;
                                }
                            }
                        }
                    }
                    catch (Exception) { returnVal = 1; }
                }
            }
            catch (Exception) { returnVal = 2; }
            // Example: if "Mini" is absent, s[11] holds "NumLetts" instead of "Mini" and the last
            // slot stays null. valid becomes false, and returnVal keeps 0, or the 1 or 2 set by a
            // catch.
            bool valid = true;
            for (int j = 0; j < chkList.Length; j++)
            {
                if (chkList[j] != s[j]) valid = false;
            }
            // Only 3 means success. A caller that tested for nonzero would also accept 1 and 2,
            // which both come from caught exceptions.
            if (valid) returnVal = 3;
            return returnVal;
        }
        #region class functions
        /// <summary>
        /// loads all the cards
        /// </summary>
        public void LoadCards()
        {
            // Clear must run first, because insertCard uses Dictionary.Add and would throw on ids
            // 0 to 99 left over from an earlier load.
            Clear(Constants.Clear.Cards);
            // Clear left index at the old card count, so it is reset to 0 here, after the clear
            // and not before.
            index = 0;
            Bitmap bitmap = LoadBitmap("CardGrid");
            // The sheet is a 10 by 10 grid of 42 by 51 cells. i walks x in the outer loop, so ids
            // fill each column top to bottom before moving right: id = (x / 42) * 10 + y / 51. For
            // example, id 23 is the cell at x 84, y 153.
            for (int i = 0; i <= 378; i += 42)
            {
                for (int j = 0; j <= 459; j += 51)
                {
                    insertCard(bitmap, index, i, j);
                    index++;
                }
            }
            // The cards now live in their own native buffers, so the sheet can be disposed.
            // GC.Collect then forces a collection straight away.
            bitmap.Dispose();
            System.GC.Collect();
        }
        /// <summary>
        /// loads all the windows that don't fit any special catagory
        /// </summary>
        public void LoadWindows()
        {
            // Window pieces are keyed by enum value, not by the counter, so index is not touched
            // in this method.
            Clear(Constants.Clear.Windows);
            Bitmap bitmap = LoadBitmap("BaseBackground");
            // This overload cuts from the top-left corner, so the piece is the first width by
            // height pixels of its sheet, for example 640 by 480 for the background.
            insertWindow(bitmap, Constants.WindowsId.Background, 640, 480, false);
            bitmap.Dispose();
            bitmap = LoadBitmap("BlueStatic");
            insertWindow(bitmap, Constants.WindowsId.BlueStatic, 64, 480, false);
            bitmap.Dispose();
            bitmap = LoadBitmap("GameBackground");
            insertWindow(bitmap, Constants.WindowsId.Battle, 448, 480, false);
            bitmap.Dispose();
            bitmap = LoadBitmap("WindowItems");
            // Each remaining piece gives x, y, width and height on the WindowItems sheet. The last
            // argument reaches CreateNativeBuffer through BaseI and is also stored on the RImage
            // as its transparency flag.
            insertWindow(bitmap, Constants.WindowsId.GreyBack, 0, 0, 64, 64, false);
            insertWindow(bitmap, Constants.WindowsId.thinLeft, 66, 2, 4, 2, false);
            insertWindow(bitmap, Constants.WindowsId.thinTop, 68, 0, 2, 4, false);
            insertWindow(bitmap, Constants.WindowsId.thinRight, 76, 2, 4, 2, false);
            insertWindow(bitmap, Constants.WindowsId.thinBottom, 73, 2, 2, 4, false);
            insertWindow(bitmap, Constants.WindowsId.thinTLCorner, 66, 0, 4, 4, false);
            insertWindow(bitmap, Constants.WindowsId.thinTRCorner, 76, 0, 6, 4, false);
            insertWindow(bitmap, Constants.WindowsId.thinBLCorner, 71, 0, 4, 6, false);
            insertWindow(bitmap, Constants.WindowsId.thinBRCorner, 83, 0, 4, 6, false);
            insertWindow(bitmap, Constants.WindowsId.thinLeftU, 74, 34, 4, 2, false);
            insertWindow(bitmap, Constants.WindowsId.thinTopU, 70, 30, 2, 4, false);
            insertWindow(bitmap, Constants.WindowsId.thinRightU, 81, 34, 4, 2, false);
            insertWindow(bitmap, Constants.WindowsId.thinBottomU, 81, 34, 2, 4, false);
            insertWindow(bitmap, Constants.WindowsId.thinTLCornerU, 65, 30, 4, 6, false);
            insertWindow(bitmap, Constants.WindowsId.thinTRCornerU, 70, 30, 4, 6, false);
            insertWindow(bitmap, Constants.WindowsId.thinBLCornerU, 74, 34, 6, 4, false);
            insertWindow(bitmap, Constants.WindowsId.thinBRCornerU, 81, 34, 4, 4, false);
            insertWindow(bitmap, Constants.WindowsId.thickLeft, 87, 17, 10, 4, false);
            insertWindow(bitmap, Constants.WindowsId.thickTop, 104, 0, 4, 10, false);
            insertWindow(bitmap, Constants.WindowsId.thickRight, 115, 17, 10, 4, false);
            insertWindow(bitmap, Constants.WindowsId.thickBottom, 104, 28, 4, 10, false);
            insertWindow(bitmap, Constants.WindowsId.thickTLCorner, 87, 0, 16, 18, true);
            insertWindow(bitmap, Constants.WindowsId.thickTRCorner, 109, 0, 16, 18, true);
            insertWindow(bitmap, Constants.WindowsId.thickBRCorner, 109, 20, 16, 18, true);
            insertWindow(bitmap, Constants.WindowsId.thickBLCorner, 87, 20, 16, 18, true);
            insertWindow(bitmap, Constants.WindowsId.ProgressL, 66, 6, 8, 17, true);
            insertWindow(bitmap, Constants.WindowsId.ProgressM, 75, 6, 4, 17, true);
            insertWindow(bitmap, Constants.WindowsId.ProgressR, 79, 6, 8, 17, true);
            insertWindow(bitmap, Constants.WindowsId.ProgressY, 66, 23, 4, 7, false);
            insertWindow(bitmap, Constants.WindowsId.ProgressN, 70, 23, 4, 7, false);
            insertWindow(bitmap, Constants.WindowsId.horzT, 88, 38, 4, 6, false);
            insertWindow(bitmap, Constants.WindowsId.vertT, 94, 39, 6, 4, false);
            insertWindow(bitmap, Constants.WindowsId.horzTL, 74, 24, 4, 10, false);
            insertWindow(bitmap, Constants.WindowsId.horzTR, 79, 24, 4, 10, false);
            insertWindow(bitmap, Constants.WindowsId.m_TL, 88, 45, 12, 12, true);
            insertWindow(bitmap, Constants.WindowsId.m_TR, 110, 40, 8, 6, true);
            insertWindow(bitmap, Constants.WindowsId.m_BL, 106, 45, 6, 6, true);
            insertWindow(bitmap, Constants.WindowsId.m_BR, 98, 53, 10, 10, true);
            insertWindow(bitmap, Constants.WindowsId.m_T, 98, 45, 2, 4, false);
            insertWindow(bitmap, Constants.WindowsId.m_B, 98, 59, 2, 4, false);
            insertWindow(bitmap, Constants.WindowsId.m_L, 88, 55, 4, 2, false);
            insertWindow(bitmap, Constants.WindowsId.m_R, 104, 53, 4, 2, false);
            insertWindow(bitmap, Constants.WindowsId.card, 65, 38, 22, 26, true);
            bitmap.Dispose();
            // The clock and calendar pieces come from a separate sheet that is loaded and disposed
            // the same way. Every WindowsId used in this method must be distinct, because all of
            // them go into mWindows through Add.
            bitmap = LoadBitmap("Icons");
            insertWindow(bitmap, Constants.WindowsId.clock, 61, 32, 18, 19, true);
            insertWindow(bitmap, Constants.WindowsId.calender, 79, 32, 18, 19, false);
            bitmap.Dispose();
            System.GC.Collect();

        }
        /// <summary>
        /// loads animation data
        /// </summary>
        public void LoadAnimationItems()
        {
            Clear(Constants.Clear.AnimationItems);
            // index is reset after Clear, because the three frame strips below number their pieces
            // from 0.
            index = 0;
            Bitmap bitmap = LoadBitmap("Animation");
            // Three strips of eight frames, one frame size per strip. x from 0 to 560 in steps of
            // 80 at y 0 gives ids 0 to 7. x from 0 to 532 in steps of 76 at y 84 gives ids 8 to
            // 15. x from 0 to 336 in steps of 48 at y 156 gives ids 16 to 23.
            for (int x = 0; x < 640; x += 80)
            {
                insertAItem(bitmap, index, x, 0, 80, 84);
                index++;
            }
            for (int x = 0; x < 608; x += 76)
            {
                insertAItem(bitmap, index, x, 84, 76, 72);
                index++;
            }
            for (int x = 0; x < 384; x += 48)
            {
                insertAItem(bitmap, index, x, 156, 48, 26);
                index++;
            }
            // The named pieces use their enum values as keys in the same dictionary as the
            // numbered frames. Those values must differ from 0 to 23 and from each other, or Add
            // throws.
            insertAItem(bitmap, Constants.AnimationItems.BA0, 384, 156, 16, 22);
            insertAItem(bitmap, Constants.AnimationItems.BA1, 400, 156, 16, 22);
            insertAItem(bitmap, Constants.AnimationItems.BA2, 416, 156, 16, 22);
            insertAItem(bitmap, Constants.AnimationItems.BA3, 432, 156, 16, 22);
            insertAItem(bitmap, Constants.AnimationItems.BB0, 448, 156, 22, 16);
            insertAItem(bitmap, Constants.AnimationItems.BB1, 470, 156, 22, 16);
            insertAItem(bitmap, Constants.AnimationItems.BB2, 492, 156, 22, 16);
            insertAItem(bitmap, Constants.AnimationItems.BB3, 514, 156, 22, 16);
            insertAItem(bitmap, Constants.AnimationItems.G0, 0, 182, 22, 24);
            insertAItem(bitmap, Constants.AnimationItems.G1, 23, 182, 22, 24);
            insertAItem(bitmap, Constants.AnimationItems.G2, 46, 182, 22, 24);
            insertAItem(bitmap, Constants.AnimationItems.G3, 69, 182, 22, 24);
            insertAItem(bitmap, Constants.AnimationItems.G4, 92, 182, 22, 24);
            insertAItem(bitmap, Constants.AnimationItems.G5, 115, 182, 22, 24);
            // The four book frames are 88 by 66 each and sit side by side from x 139, so each one
            // starts 88 pixels after the previous: 139, 227, 315, 403.
            insertAItem(bitmap, Constants.AnimationItems.book0, 139, 182, 88, 66);
            insertAItem(bitmap, Constants.AnimationItems.book1, 227, 182, 88, 66);
            insertAItem(bitmap, Constants.AnimationItems.book2, 315, 182, 88, 66);
            insertAItem(bitmap, Constants.AnimationItems.book3, 403, 182, 88, 66);
            bitmap.Dispose();
            System.GC.Collect();
        }
        /// <summary>
        /// loads basic stats features
        /// </summary>
        public void LoadCardFeatures()
        {
            Clear(Constants.Clear.CardFeatures);
            // index is reset after Clear, because the squares below are numbered from 0.
            index = 0;
            Bitmap bitmap = LoadBitmap("cardStats");
            // Three columns of five 14-pixel squares, read column by column: id = (x / 14) * 5 + y
            // / 14, giving ids 0 to 14. For example, id 7 is the square at x 14, y 28.
            for (int x = 0; x <= 28; x += 14)
            {
                for (int y = 0; y <= 56; y += 14)
                {
                    insertCardFeature(bitmap, index, x, y, 14, 14);
                    index++;
                }
            }
            // The fourth column, at x 42, holds only four squares, at y 0 to 42, and they take ids
            // 15 to 18.
            for (int y = 0; y <= 42; y += 14)
            {
                insertCardFeature(bitmap, index, 42, y, 14, 14);
                index++;
            }
            // The eight direction pieces are keyed by enum value and differ in size. The corners
            // are 12 by 12, n and s are 16 by 10, and e and w are 10 by 16.
            insertCardFeature(bitmap, Constants.CardStats.nw, 56, 0, 12, 12);
            insertCardFeature(bitmap, Constants.CardStats.n, 42, 56, 16, 10);
            insertCardFeature(bitmap, Constants.CardStats.ne, 56, 12, 12, 12);
            insertCardFeature(bitmap, Constants.CardStats.e, 68, 16, 10, 16);
            insertCardFeature(bitmap, Constants.CardStats.se, 56, 24, 12, 12);
            insertCardFeature(bitmap, Constants.CardStats.s, 56, 48, 16, 10);
            insertCardFeature(bitmap, Constants.CardStats.sw, 56, 36, 12, 12);
            insertCardFeature(bitmap, Constants.CardStats.w, 68, 0, 10, 16);

            bitmap.Dispose();
            System.GC.Collect();
        }
        /// <summary>
        /// loads assorted card related images
        /// </summary>
        public void LoadCardBacks()
        {
            Clear(Constants.Clear.Cardbacks);
            index = 0;
            Bitmap bitmap = LoadBitmap("CardBacks");
            // Six backs, each 84 by 102, sit side by side along y 0 from x 0 to 420 and take ids 0
            // to 5. GetBack(Constants.CardBacks) casts its argument to one of these ids.
            for (int x = 0; x <= 420; x += 84)
            {
                insertCardBacks(bitmap, index, x, 0);
                index++;
            }
            bitmap.Dispose();
            System.GC.Collect();
        }
        /// <summary>
        /// load battle stats
        /// </summary>
        public void LoadDuelInfo()
        {
            Clear(Constants.Clear.DuelInfo);
            Bitmap bitmap = LoadBitmap("BattleStats");
            // Each result banner is followed by a slightly larger companion cut beside or below
            // it. For example, Win is 198 by 66 at 0,0 and WinS is 206 by 72 at 202,0.
            insertDuelInfo(bitmap, Constants.DuelingInfo.Win, 0, 0, 198, 66);
            insertDuelInfo(bitmap, Constants.DuelingInfo.WinS, 202, 0, 206, 72);
            insertDuelInfo(bitmap, Constants.DuelingInfo.Lose, 0, 66, 202, 64);
            insertDuelInfo(bitmap, Constants.DuelingInfo.LoseS, 202, 72, 208, 72);
            insertDuelInfo(bitmap, Constants.DuelingInfo.Perfect, 0, 144, 330, 62);
            insertDuelInfo(bitmap, Constants.DuelingInfo.PerfectS, 0, 206, 334, 72);
            insertDuelInfo(bitmap, Constants.DuelingInfo.Draw, 0, 278, 262, 64);
            insertDuelInfo(bitmap, Constants.DuelingInfo.DrawS, 0, 342, 268, 72);
            // The ten digit pieces c0 to c9 differ in width, and each row starts at x 330 or 334
            // with the next piece beginning where the previous ends. For example, c1 begins at 358
            // = 330 + 28.
            insertDuelInfo(bitmap, Constants.DuelingInfo.c0, 330, 144, 28, 30);
            insertDuelInfo(bitmap, Constants.DuelingInfo.c1, 358, 144, 20, 30);
            insertDuelInfo(bitmap, Constants.DuelingInfo.c2, 378, 144, 28, 30);
            insertDuelInfo(bitmap, Constants.DuelingInfo.c3, 330, 174, 26, 30);
            insertDuelInfo(bitmap, Constants.DuelingInfo.c4, 356, 174, 26, 30);
            insertDuelInfo(bitmap, Constants.DuelingInfo.c5, 382, 174, 28, 30);
            insertDuelInfo(bitmap, Constants.DuelingInfo.c6, 334, 204, 30, 32);
            insertDuelInfo(bitmap, Constants.DuelingInfo.c7, 364, 204, 26, 30);
            insertDuelInfo(bitmap, Constants.DuelingInfo.c8, 334, 236, 30, 32);
            insertDuelInfo(bitmap, Constants.DuelingInfo.c9, 364, 234, 28, 30);
            insertDuelInfo(bitmap, Constants.DuelingInfo.combo, 262, 278, 94, 28);
            insertDuelInfo(bitmap, Constants.DuelingInfo.cex, 359, 278, 24, 28);

            insertDuelInfo(bitmap, Constants.DuelingInfo.NewCard, 276, 322, 108, 36);
            insertDuelInfo(bitmap, Constants.DuelingInfo.LastCard, 276, 360, 108, 34);
            bitmap.Dispose();
            System.GC.Collect();
        }
        /// <summary>
        /// load assorted selection and info windows
        /// </summary>
        public void LoadSelectionItems()
        {
            Clear(Constants.Clear.SelectionItems);
            Bitmap bitmap = LoadBitmap("CardSelectionItems");
            // Every piece is keyed by a CardSelectionItems value, and each call sets its own
            // transparency flag. The d_0 to d_9 digits are 28 high and packed left to right from x
            // 116, for example d_2 at 142 = 130 + 12.
            insertSelectionItem(bitmap, Constants.CardSelectionItems.gridLeft, 00, 34, 14, 284, false);
            insertSelectionItem(bitmap, Constants.CardSelectionItems.gridRight, 15, 34, 14, 284, false);
            insertSelectionItem(bitmap, Constants.CardSelectionItems.gridTop, 00, 00, 316, 16, true);
            insertSelectionItem(bitmap, Constants.CardSelectionItems.gridBottom, 00, 17, 316, 16, true);
            insertSelectionItem(bitmap, Constants.CardSelectionItems.miniLeft, 78, 34, 15, 16, false);
            insertSelectionItem(bitmap, Constants.CardSelectionItems.miniRight, 78, 51, 15, 16, false);
            insertSelectionItem(bitmap, Constants.CardSelectionItems.miniTop, 94, 34, 16, 15, false);
            insertSelectionItem(bitmap, Constants.CardSelectionItems.miniBottom, 94, 50, 16, 15, false);
            insertSelectionItem(bitmap, Constants.CardSelectionItems.miniTLCorner, 30, 34, 23, 15, true);
            insertSelectionItem(bitmap, Constants.CardSelectionItems.miniTRCorner, 54, 34, 23, 15, true);
            insertSelectionItem(bitmap, Constants.CardSelectionItems.miniBLCorner, 30, 50, 23, 15, true);
            insertSelectionItem(bitmap, Constants.CardSelectionItems.miniBRCorner, 54, 50, 23, 15, true);
            insertSelectionItem(bitmap, Constants.CardSelectionItems.LWLD, 30, 68, 70, 76, true);
            insertSelectionItem(bitmap, Constants.CardSelectionItems.type, 101, 67, 68, 16, true);
            insertSelectionItem(bitmap, Constants.CardSelectionItems.stock, 101, 84, 82, 16, true);
            insertSelectionItem(bitmap, Constants.CardSelectionItems.add, 142, 34, 30, 30, true);
            insertSelectionItem(bitmap, Constants.CardSelectionItems.subtract, 173, 46, 30, 6, false);
            insertSelectionItem(bitmap, Constants.CardSelectionItems.cardSelection, 30, 145, 276, 38, true);
            insertSelectionItem(bitmap, Constants.CardSelectionItems.ProgressT, 211, 34, 16, 8, true);
            insertSelectionItem(bitmap, Constants.CardSelectionItems.ProgressB, 211, 47, 16, 8, true);
            insertSelectionItem(bitmap, Constants.CardSelectionItems.ProgressM, 211, 43, 16, 4, true);
            insertSelectionItem(bitmap, Constants.CardSelectionItems.ProgressY, 204, 34, 6, 4, false);
            insertSelectionItem(bitmap, Constants.CardSelectionItems.ProgressN, 204, 38, 6, 4, false);
            insertSelectionItem(bitmap, Constants.CardSelectionItems.number, 229, 34, 28, 16, true);
            insertSelectionItem(bitmap, Constants.CardSelectionItems.PW, 173, 56, 32, 18, true);
            insertSelectionItem(bitmap, Constants.CardSelectionItems.PH, 206, 56, 30, 18, true);
            insertSelectionItem(bitmap, Constants.CardSelectionItems.MG, 237, 56, 32, 18, true);
            insertSelectionItem(bitmap, Constants.CardSelectionItems.G, 270, 56, 16, 18, true);
            insertSelectionItem(bitmap, Constants.CardSelectionItems.Money, 258, 34, 18, 18, true);
            insertSelectionItem(bitmap, Constants.CardSelectionItems.ScoreDivider, 30, 184, 86, 46, true);
            insertSelectionItem(bitmap, Constants.CardSelectionItems.Select_Big, 117, 184, 62, 22, true);
            insertSelectionItem(bitmap, Constants.CardSelectionItems.Select_Small, 179, 184, 60, 18, true);
            insertSelectionItem(bitmap, Constants.CardSelectionItems.d_0, 116, 207, 14, 28, true);
            insertSelectionItem(bitmap, Constants.CardSelectionItems.d_1, 130, 207, 12, 28, true);
            insertSelectionItem(bitmap, Constants.CardSelectionItems.d_2, 142, 207, 16, 28, true);
            insertSelectionItem(bitmap, Constants.CardSelectionItems.d_3, 158, 207, 16, 28, true);
            insertSelectionItem(bitmap, Constants.CardSelectionItems.d_4, 174, 207, 18, 28, true);
            insertSelectionItem(bitmap, Constants.CardSelectionItems.d_5, 192, 207, 16, 28, true);
            insertSelectionItem(bitmap, Constants.CardSelectionItems.d_6, 208, 207, 16, 28, true);
            insertSelectionItem(bitmap, Constants.CardSelectionItems.d_7, 224, 207, 16, 28, true);
            insertSelectionItem(bitmap, Constants.CardSelectionItems.d_8, 240, 207, 16, 28, true);
            insertSelectionItem(bitmap, Constants.CardSelectionItems.d_9, 256, 207, 16, 28, true);
            insertSelectionItem(bitmap, Constants.CardSelectionItems.FILE, 116, 237, 56, 16, true);
            insertSelectionItem(bitmap, Constants.CardSelectionItems.G_Sphere, 277, 33, 22, 22, true);
            insertSelectionItem(bitmap, Constants.CardSelectionItems.RedGem, 184, 76, 24, 20, true);
            insertSelectionItem(bitmap, Constants.CardSelectionItems.BlueGem, 209, 76, 24, 20, true);
            insertSelectionItem(bitmap, Constants.CardSelectionItems.GreenGem, 234, 76, 24, 20, true);
            insertSelectionItem(bitmap, Constants.CardSelectionItems.FadedGem, 259, 76, 24, 20, true);
            bitmap.Dispose();
            System.GC.Collect();
        }
        /// <summary>
        /// load the grid items
        /// </summary>
        public void LoadGridItems()
        {
            Clear(Constants.Clear.GridItems);
            // index is reset after Clear, because the squares below are numbered from 0.
            index = 0;

            Bitmap bitmap = LoadBitmap("GridItems");
            // Eight columns of two 28-pixel squares, read column by column: id = (x / 28) * 2 + y
            // / 28, giving ids 0 to 15. For example, id 5 is the square at x 56, y 28.
            for (int x = 0; x < 224; x += 28)
            {
                for (int y = 0; y < 56; y += 28)
                {
                    insertGriditem(bitmap, index, x, y, 28, 28);
                    index++;
                }
            }
            // This block is numbered along each row instead: the digits n0 to n8 (ids 16 to 24) sit
            // three to a row at y 0, 12 and 24, each 8 by 12 at x 224, 232 and 240.
            for (int y = 0; y < 36; y += 12)
            {
                for (int x = 224; x < 248; x += 8)
                {
                    insertGriditem(bitmap, index, x, y, 8, 12);
                    index++;
                }
            }
            // The last grid piece is n9, id 25. index is not advanced after it.
            insertGriditem(bitmap, index, 224, 36, 8, 12);
            bitmap.Dispose();
            System.GC.Collect();
        }
        /// <summary>
        /// load numbers for the score display
        /// </summary>
        public void LoadScoreNumbers()
        {
            Clear(Constants.Clear.ScoreNumbers);
            index = 0;

            // xs holds the left edge of each of the 11 glyph columns. Each column's width is
            // chosen below, so column i ends where column i + 1 begins: 32 + 26 = 58, and 154 + 30
            // = 184.
            int[] xs = new int[11];
            xs[0] = 0;
            xs[1] = 32;
            xs[2] = 58;
            xs[3] = 90;
            xs[4] = 122;
            xs[5] = 154;
            xs[6] = 184;
            xs[7] = 216;
            xs[8] = 248;
            xs[9] = 280;
            xs[10] = 312;
            int w;
            Bitmap bitmap = LoadBitmap("ScoreNumbers");
            for (int i = 0; i < 11; i++)
            {
                // The width is 32 by default, 26 for column 1, 30 for column 5 and 54 for the last
                // column, which therefore ends at 312 + 54 = 366.
                w = 32;
                if (i == 1) w = 26;
                if (i == 5) w = 30;
                if (i == 10) w = 54;
                // Each column has two variants, 44 pixels high, at y 0 and y 44. The id is 2 * i +
                // y / 44, giving ids 0 to 21; for example, id 3 is column 1 at y 44, 26 wide.
                for (int j = 0; j < 88; j += 44)
                {
                    insertScoreNumber(bitmap, index, xs[i], j, w);
                    index++;
                }
            }
            bitmap.Dispose();
            System.GC.Collect();
        }
        /// <summary>
        /// load numbers & letters
        /// </summary>
        public void LoadNumbersLetters()
        {
            Clear(Constants.Clear.NumLetts);
            Bitmap bitmap = LoadBitmap("NumLetts");
            // Reset after Clear, which left index at the old entry count. Every id in this sheet
            // comes from this counter.
            index = 0;

            // Row y 0 holds 14 glyphs, each 22 high, with ids 0 to 13. vertex gives each left edge
            // and widths each width, and each glyph ends where the next starts: 0 + 18 = 18, and
            // 128 + 4 = 132.
            int[] vertex = new int[14];
            int[] widths = new int[14];
            vertex[0] = 0;
            vertex[1] = 18;
            vertex[2] = 34;
            vertex[3] = 50;
            vertex[4] = 66;
            vertex[5] = 80;
            vertex[6] = 96;
            vertex[7] = 112;
            vertex[8] = 128;
            vertex[9] = 132;
            vertex[10] = 144;
            vertex[11] = 158;
            vertex[12] = 170;
            vertex[13] = 190;

            widths[0] = 18;
            widths[1] = widths[2] = widths[3] = 16;
            widths[4] = 14;
            widths[5] = widths[6] = widths[7] = 16;
            widths[8] = 4;
            widths[9] = 12;
            widths[10] = 14;
            widths[11] = 12;
            widths[12] = 20;
            widths[13] = 16;
            for (int i = 0; i < 14; i++)
            {
                insertNumLett(bitmap, index, vertex[i], 0, widths[i], 22);
                index++;
            }
            // Row y 22 holds ids 14 to 25. The width is 16, or 18 at i 2 and 11, or 20 at i 5, 8
            // and 10; for example, 82 + 20 = 102 is where i 6 starts.
            int[] vertex2 = new int[12];
            vertex2[0] = 0;
            vertex2[1] = 16;
            vertex2[2] = 32;
            vertex2[3] = 50;
            vertex2[4] = 66;
            vertex2[5] = 82;
            vertex2[6] = 102;
            vertex2[7] = 118;
            vertex2[8] = 134;
            vertex2[9] = 154;
            vertex2[10] = 170;
            vertex2[11] = 190;
            int width;
            for (int i = 0; i < 12; i++)
            {
                width = 16;
                if (i == 2 || i == 11) width = 18;
                if (i == 5 || i == 10 || i == 8) width = 20;


                insertNumLett(bitmap, index, vertex2[i], 22, width, 22);
                index++;
            }

            // Row y 44 holds ids 26 to 41. Left edges come from vertex3 and widths from como; for
            // example, 70 + 10 = 80 and 112 + 4 = 116.
            int[] vertex3 = new int[16];
            vertex3[0] = 0;
            vertex3[1] = 14;
            vertex3[2] = 28;
            vertex3[3] = 42;
            vertex3[4] = 56;
            vertex3[5] = 70;
            vertex3[6] = 80;
            vertex3[7] = 98;
            vertex3[8] = 112;
            vertex3[9] = 116;
            vertex3[10] = 124;
            vertex3[11] = 138;
            vertex3[12] = 142;
            vertex3[13] = 158;
            vertex3[14] = 172;
            vertex3[15] = 188;
            int[] como = new int[16];
            como[0] = 14;
            como[1] = 14;
            como[2] = 14;
            como[3] = 14;
            como[4] = 14;
            como[5] = 10;
            como[6] = 18;
            como[7] = 14;
            como[8] = 4;
            como[9] = 8;
            como[10] = 14;
            como[11] = 4;
            como[12] = 16;
            como[13] = 14;
            como[14] = 16;
            como[15] = 14;


            for (int i = 0; i < 16; i++)//A-P
            {
                insertNumLett(bitmap, index, vertex3[i], 44, como[i], 22);
                index++;
            }
            // Row y 66 holds ids 42 to 51, with left edges in vertex4 and widths in ww. It ends at
            // 130 + 14 = 144, where the single pieces below begin.
            int[] vertex4 = new int[10];
            vertex4[0] = 0;
            vertex4[1] = 14;
            vertex4[2] = 24;
            vertex4[3] = 38;
            vertex4[4] = 50;
            vertex4[5] = 66;
            vertex4[6] = 80;
            vertex4[7] = 100;
            vertex4[8] = 114;
            vertex4[9] = 130;
            int[] ww = new int[10];
            ww[0] = 14;
            ww[1] = 10;
            ww[2] = 14;
            ww[3] = 12;
            ww[4] = 16;
            ww[5] = 14;
            ww[6] = 20;
            ww[7] = 14;
            ww[8] = 16;
            ww[9] = 14;
            for (int i = 0; i < 10; i++)//Q-Z
            {
                insertNumLett(bitmap, index, vertex4[i], 66, ww[i], 22);
                index++;
            }

            // Seventeen single pieces follow, ids 52 to 68, each with its own rectangle. Some are
            // shorter than the 22-pixel rows, for example id 53, which is 12 by 16 at y 70.
            insertNumLett(bitmap, index, 144, 66, 6, 22);
            index++;
            insertNumLett(bitmap, index, 150, 70, 12, 16);
            index++;
            insertNumLett(bitmap, index, 162, 66, 4, 22);
            index++;
            insertNumLett(bitmap, index, 166, 66, 12, 22);
            index++;
            insertNumLett(bitmap, index, 178, 66, 6, 22);
            index++;
            insertNumLett(bitmap, index, 158, 88, 6, 13);
            index++;
            insertNumLett(bitmap, index, 184, 66, 20, 20);
            index++;
            insertNumLett(bitmap, index, 165, 88, 18, 20);
            index++;
            insertNumLett(bitmap, index, 184, 88, 8, 22);
            index++;
            insertNumLett(bitmap, index, 193, 88, 8, 22);
            index++;
            insertNumLett(bitmap, index, 202, 88, 6, 22);
            index++;
            insertNumLett(bitmap, index, 140, 108, 6, 10);
            index++;
            insertNumLett(bitmap, index, 140, 108, 12, 10);
            index++;
            insertNumLett(bitmap, index, 160, 140, 16, 20);
            index++;
            insertNumLett(bitmap, index, 176, 110, 16, 12);
            index++;
            insertNumLett(bitmap, index, 192, 110, 16, 14);
            index++;
            insertNumLett(bitmap, index, 132, 88, 18, 20);
            index++;
            // Row y 88 holds 13 glyphs, each 20 high, with ids 69 to 81. Left edges come from
            // como2 and widths from como2w.
            int[] como2 = new int[13];
            como2[0] = 0;
            como2[1] = 14;
            como2[2] = 20;
            como2[3] = 34;
            como2[4] = 48;
            como2[5] = 64;
            como2[6] = 78;
            como2[7] = 92;
            como2[8] = 104;
            como2[9] = 118;
            como2[10] = 132;
            como2[11] = 150;
            como2[12] = 156;
            int[] como2w = new int[13];
            como2w[0] = 14;
            como2w[1] = 6;
            como2w[2] = 14;
            como2w[3] = 14;
            como2w[4] = 16;
            como2w[5] = 14;
            como2w[6] = 14;
            como2w[7] = 12;
            como2w[8] = 14;
            como2w[9] = 14;
            como2w[10] = 18;
            como2w[11] = 6;
            como2w[12] = 10;
            for (int i = 0; i < 13; i++)
            {
                insertNumLett(bitmap, index, como2[i], 88, como2w[i], 20);
                index++;
            }
            // Row y 108 holds ids 82 to 94, each 16 high. The width is 12, except 8 at i 1 and 6
            // at i 11 and 12, so i 2 starts at 12 + 8 = 20.
            int[] como3 = new int[13];
            como3[0] = 0;
            como3[1] = 12;
            como3[2] = 20;
            como3[3] = 32;
            como3[4] = 44;
            como3[5] = 56;
            como3[6] = 68;
            como3[7] = 80;
            como3[8] = 92;
            como3[9] = 104;
            como3[10] = 116;
            como3[11] = 128;
            como3[12] = 134;
            for (int i = 0; i < 13; i++)
            {
                width = 12;
                if (i == 1) width = 8;
                if (i > 10) width = 6;
                insertNumLett(bitmap, index, como3[i], 108, width, 16);
                index++;
            }
            // This row and the next compute each left edge as a running sum of widths, not from a
            // table. At y 124, i 8 is 10 wide, so i 9 starts at 8 × 14 + 10 = 122; the row covers
            // ids 95 to 109.
            int lefto = 0;
            for (int i = 0; i < 15; i++)
            {
                int width2 = 14;
                if (i == 8) width2 = 10;
                if (i == 12) width2 = 16;
                insertNumLett(bitmap, index, lefto, 124, width2, 16);
                index++;
                lefto += width2;
            }
            // Row y 140 holds ids 110 to 120. It uses the same running sum, with 16-pixel glyphs
            // at i 1, 6 and 7, so i 2 starts at 14 + 16 = 30.
            lefto = 0;
            for (int i = 0; i < 11; i++)
            {
                int widthZ = 14;
                if (i == 1 || i == 6 || i == 7) widthZ = 16;
                insertNumLett(bitmap, index, lefto, 140, widthZ, 16);
                index++;
                lefto += widthZ;
            }
            // These two pieces take ids 121 and 122. index is not advanced after the last one,
            // which leaves id 123 free for the entry LoadMNumbersLetters adds to this dictionary.
            insertNumLett(bitmap, index, 152, 108, 24, 14);
            index++;
            insertNumLett(bitmap, index, 176, 140, 16, 18);
            bitmap.Dispose();
            System.GC.Collect();

        }
        /// <summary>
        /// load numbers & letters
        /// </summary>
        public void LoadGNumbersLetters()
        {
            Clear(Constants.Clear.GNumLetts);
            Bitmap bitmap = LoadBitmap("GNumLetts");
            // Reset after Clear. The four rows that follow repeat the rectangles of
            // LoadNumbersLetters, giving ids 0 to 51, but they are cut from the GNumLetts sheet
            // into mGNumLetts.
            index = 0;

            int[] vertex = new int[14];
            int[] widths = new int[14];
            vertex[0] = 0;
            vertex[1] = 18;
            vertex[2] = 34;
            vertex[3] = 50;
            vertex[4] = 66;
            vertex[5] = 80;
            vertex[6] = 96;
            vertex[7] = 112;
            vertex[8] = 128;
            vertex[9] = 132;
            vertex[10] = 144;
            vertex[11] = 158;
            vertex[12] = 170;
            vertex[13] = 190;

            widths[0] = 18;
            widths[1] = widths[2] = widths[3] = 16;
            widths[4] = 14;
            widths[5] = widths[6] = widths[7] = 16;
            widths[8] = 4;
            widths[9] = 12;
            widths[10] = 14;
            widths[11] = 12;
            widths[12] = 20;
            widths[13] = 16;
            for (int i = 0; i < 14; i++)
            {
                insertGNumLett(bitmap, index, vertex[i], 0, widths[i], 22);
                index++;
            }
            int[] vertex2 = new int[12];
            vertex2[0] = 0;
            vertex2[1] = 16;
            vertex2[2] = 32;
            vertex2[3] = 50;
            vertex2[4] = 66;
            vertex2[5] = 82;
            vertex2[6] = 102;
            vertex2[7] = 118;
            vertex2[8] = 134;
            vertex2[9] = 154;
            vertex2[10] = 170;
            vertex2[11] = 190;
            int width;
            for (int i = 0; i < 12; i++)
            {
                width = 16;
                if (i == 2 || i == 11) width = 18;
                if (i == 5 || i == 10 || i == 8) width = 20;


                insertGNumLett(bitmap, index, vertex2[i], 22, width, 22);
                index++;
            }

            int[] vertex3 = new int[16];
            vertex3[0] = 0;
            vertex3[1] = 14;
            vertex3[2] = 28;
            vertex3[3] = 42;
            vertex3[4] = 56;
            vertex3[5] = 70;
            vertex3[6] = 80;
            vertex3[7] = 98;
            vertex3[8] = 112;
            vertex3[9] = 116;
            vertex3[10] = 124;
            vertex3[11] = 138;
            vertex3[12] = 142;
            vertex3[13] = 158;
            vertex3[14] = 172;
            vertex3[15] = 188;

            int[] como = new int[16];
            como[0] = 14;
            como[1] = 14;
            como[2] = 14;
            como[3] = 14;
            como[4] = 14;
            como[5] = 10;
            como[6] = 18;
            como[7] = 14;
            como[8] = 4;
            como[9] = 8;
            como[10] = 14;
            como[11] = 4;
            como[12] = 16;
            como[13] = 14;
            como[14] = 16;
            como[15] = 14;

            for (int i = 0; i < 16; i++)//A-P
            {
                insertGNumLett(bitmap, index, vertex3[i], 44, como[i], 22);
                index++;
            }
            int[] vertex4 = new int[10];
            vertex4[0] = 0;
            vertex4[1] = 14;
            vertex4[2] = 24;
            vertex4[3] = 38;
            vertex4[4] = 50;
            vertex4[5] = 66;
            vertex4[6] = 80;
            vertex4[7] = 100;
            vertex4[8] = 114;
            vertex4[9] = 130;
            int[] ww = new int[10];
            ww[0] = 14;
            ww[1] = 10;
            ww[2] = 14;
            ww[3] = 12;
            ww[4] = 16;
            ww[5] = 14;
            ww[6] = 20;
            ww[7] = 14;
            ww[8] = 16;
            ww[9] = 14;
            for (int i = 0; i < 10; i++)//Q-Z
            {
                insertGNumLett(bitmap, index, vertex4[i], 66, ww[i], 22);
                index++;
            }

            // Fourteen single pieces, ids 52 to 65. Their rectangles differ from the single pieces
            // in LoadNumbersLetters, so the same id can have a different size in the two
            // dictionaries.
            insertGNumLett(bitmap, index, 144, 66, 6, 18);
            index++;
            insertGNumLett(bitmap, index, 150, 65, 4, 22);
            index++;
            insertGNumLett(bitmap, index, 154, 65, 12, 22);
            index++;
            insertGNumLett(bitmap, index, 166, 73, 6, 13);
            index++;
            insertGNumLett(bitmap, index, 166, 66, 6, 20);
            index++;
            insertGNumLett(bitmap, index, 172, 66, 20, 20);
            index++;
            insertGNumLett(bitmap, index, 166, 88, 18, 20);
            index++;
            insertGNumLett(bitmap, index, 150, 86, 8, 22);
            index++;
            insertGNumLett(bitmap, index, 158, 86, 8, 22);
            index++;
            insertGNumLett(bitmap, index, 184, 86, 6, 22);
            index++;
            insertGNumLett(bitmap, index, 192, 66, 6, 10);
            index++;
            insertGNumLett(bitmap, index, 192, 66, 12, 10);
            index++;
            insertGNumLett(bitmap, index, 132, 86, 18, 22);
            index++;
            insertGNumLett(bitmap, index, 190, 90, 16, 18);
            index++;
            // Row y 88 holds ids 66 to 78. index ends at 79, the id LoadMNumbersLetters later uses
            // for its extra entry in mGNumLetts.
            int[] como2 = new int[13];
            como2[0] = 0;
            como2[1] = 14;
            como2[2] = 20;
            como2[3] = 34;
            como2[4] = 48;
            como2[5] = 64;
            como2[6] = 78;
            como2[7] = 92;
            como2[8] = 104;
            como2[9] = 118;
            como2[10] = 132;
            como2[11] = 150;
            como2[12] = 156;
            int[] como2w = new int[13];
            como2w[0] = 14;
            como2w[1] = 6;
            como2w[2] = 14;
            como2w[3] = 14;
            como2w[4] = 16;
            como2w[5] = 14;
            como2w[6] = 14;
            como2w[7] = 12;
            como2w[8] = 14;
            como2w[9] = 14;
            como2w[10] = 18;
            como2w[11] = 6;
            como2w[12] = 10;
            for (int i = 0; i < 13; i++)
            {
                insertGNumLett(bitmap, index, como2[i], 88, como2w[i], 20);
                index++;
            }

            bitmap.Dispose();
            System.GC.Collect();

        }
        /// <summary>
        /// load the mini numbers & letters
        /// </summary>
        public void LoadMNumbersLetters()
        {
            Clear(Constants.Clear.MNumLetts);
            Bitmap bitmap = LoadBitmap("Mini");
            // Every piece of the Mini sheet is 18 high, a height fixed in insertMNumLett, and the
            // six rows start at y 0, 18, 36, 54, 72 and 90.
            index = 0;
            // Row y 0 holds ids 0 to 13. The width is 12, except 4 at i 8, 10 at i 9 and 11, and
            // 14 at i 12; for example, 96 + 4 = 100 is left[9].
            int[] left = new int[14];
            left[0] = 0;
            left[1] = 12;
            left[2] = 24;
            left[3] = 36;
            left[4] = 48;
            left[5] = 60;
            left[6] = 72;
            left[7] = 84;
            left[8] = 96;
            left[9] = 100;
            left[10] = 110;
            left[11] = 122;
            left[12] = 132;
            left[13] = 146;
            int w;
            for (int i = 0; i < left.Length; i++)
            {
                w = 12;
                if (i == 8) w = 4;
                if (i == 9) w = 10;
                if (i == 11) w = 10;
                if (i == 12) w = 14;
                insertMNumLett(bitmap, index, left[i], 0, w);
                index++;
            }
            // Row y 18 holds ids 14 to 25. The width is 14 at i 2 and 8 and 12 elsewhere; for
            // example, 24 + 14 = 38 is left2[3].
            int[] left2 = new int[12];
            left2[0] = 0;
            left2[1] = 12;
            left2[2] = 24;
            left2[3] = 38;
            left2[4] = 50;
            left2[5] = 62;
            left2[6] = 74;
            left2[7] = 86;
            left2[8] = 98;
            left2[9] = 112;
            left2[10] = 124;
            left2[11] = 136;
            for (int i = 0; i < left2.Length; i++)
            {
                w = 12;
                if (i == 2 || i == 8) w = 14;
                insertMNumLett(bitmap, index, left2[i], 18, w);
                index++;
            }
            // Row y 36 holds ids 26 to 39. The widths come from the tests below; for example, 60 +
            // 8 = 68 and 90 + 4 = 94 match the next left edges.
            int[] left3 = new int[14];
            left3[0] = 0;
            left3[1] = 12;
            left3[2] = 24;
            left3[3] = 36;
            left3[4] = 48;
            left3[5] = 60;
            left3[6] = 68;
            left3[7] = 80;
            left3[8] = 90;
            left3[9] = 94;
            left3[10] = 102;
            left3[11] = 114;
            left3[12] = 118;
            left3[13] = 130;
            for (int i = 0; i < left3.Length; i++)
            {
                w = 12;
                if (i == 5 || i == 9) w = 8;
                if (i == 7 || i == 13) w = 10;
                if (i == 8 || i == 11) w = 4;
                insertMNumLett(bitmap, index, left3[i], 36, w);
                index++;
            }

            // Row y 54 holds ids 40 to 51. The width is 10 at i 3, 4 and 6, 8 at i 5 and 14 at i
            // 8; for example, 86 + 14 = 100.
            int[] left4 = new int[12];
            left4[0] = 0;
            left4[1] = 12;
            left4[2] = 24;
            left4[3] = 36;
            left4[4] = 46;
            left4[5] = 56;
            left4[6] = 64;
            left4[7] = 74;
            left4[8] = 86;
            left4[9] = 100;
            left4[10] = 112;
            left4[11] = 124;
            for (int i = 0; i < left4.Length; i++)
            {
                w = 12;
                if (i == 3 || i == 4 || i == 6) w = 10;
                if (i == 5) w = 8;
                if (i == 8) w = 14;
                insertMNumLett(bitmap, index, left4[i], 54, w);
                index++;
            }
            // Row y 72 holds ids 52 to 64. The width is 8 at i 1 and 10 at i 12, so i 2 starts at
            // 12 + 8 = 20.
            int[] left5 = new int[13];
            left5[0] = 0;
            left5[1] = 12;
            left5[2] = 20;
            left5[3] = 32;
            left5[4] = 44;
            left5[5] = 56;
            left5[6] = 68;
            left5[7] = 80;
            left5[8] = 92;
            left5[9] = 104;
            left5[10] = 116;
            left5[11] = 128;
            left5[12] = 140;
            for (int i = 0; i < left5.Length; i++)
            {
                w = 12;
                if (i == 1) w = 8;
                if (i == 12) w = 10;
                insertMNumLett(bitmap, index, left5[i], 72, w);
                index++;
            }
            // Row y 90 holds ids 65 to 79. The width tests run in order and a later match
            // overrides an earlier one. i 9 and i 12 to 14 get 6, i 3 to 5 get 8, i 7 gets 10, i 6
            // gets 14, and i 2 and 8 get 16; for example, 24 + 16 = 40 is left6[3].
            int[] left6 = new int[15];
            left6[0] = 0;
            left6[1] = 12;
            left6[2] = 24;
            left6[3] = 40;
            left6[4] = 48;
            left6[5] = 56;
            left6[6] = 64;
            left6[7] = 78;
            left6[8] = 88;
            left6[9] = 104;
            left6[10] = 110;
            left6[11] = 122;
            left6[12] = 128;
            left6[13] = 134;
            left6[14] = 140;
            for (int i = 0; i < left6.Length; i++)
            {
                w = 12;
                if (i == 9 || i > 11) w = 6;
                if (i > 2 && i < 6) w = 8;
                if (i == 7) w = 10;
                if (i == 6) w = 14;
                if (i == 2 || i == 8) w = 16;
                insertMNumLett(bitmap, index, left6[i], 90, w);
                index++;
            }
            // This piece takes id 80 from the counter, which is not advanced. The next line passes
            // its id, 81, explicitly.
            insertMNumLett(bitmap, index, 104, 90, 6);
            insertMNumLett(bitmap, 81, 148, 18, 8);
            // These two pieces are cut from the Mini sheet but go into mNumLetts as id 123 and
            // mGNumLetts as id 79, the ids just past those their own loaders assign. This method
            // must therefore run after LoadNumbersLetters and LoadGNumbersLetters, and rerunning
            // either of those clears its extra entry. Calling this method a second time without
            // rerunning them makes Add throw on the duplicate key.
            insertNumLett(bitmap, 123, 148, 18, 8, 18);
            insertGNumLett(bitmap, 79, 148, 18, 8, 18);
            bitmap.Dispose();
            System.GC.Collect();
        }
        public void LoadWindowNames()
        {
            // Each label is 14 high, a height fixed in insertWindowName. Labels sit up to two per
            // row at y 0 to 126, and the second usually starts where the first ends; for example,
            // load begins at x 50 after save's width of 50.
            Clear(Constants.Clear.WindowNames);
            Bitmap bitmap = LoadBitmap("WindowNames");
            insertWindowName(bitmap, Constants.WindowNames.save, 0, 0, 50);
            insertWindowName(bitmap, Constants.WindowNames.load, 50, 0, 50);
            insertWindowName(bitmap, Constants.WindowNames.file, 0, 14, 48);
            insertWindowName(bitmap, Constants.WindowNames.help, 49, 14, 50);
            insertWindowName(bitmap, Constants.WindowNames.config, 0, 28, 72);
            insertWindowName(bitmap, Constants.WindowNames.no, 73, 28, 26);
            insertWindowName(bitmap, Constants.WindowNames.info, 0, 42, 48);
            insertWindowName(bitmap, Constants.WindowNames.card, 48, 42, 50);
            insertWindowName(bitmap, Constants.WindowNames.stat, 0, 56, 52);
            insertWindowName(bitmap, Constants.WindowNames.hand, 52, 56, 50);
            insertWindowName(bitmap, Constants.WindowNames.price, 0, 70, 60);
            insertWindowName(bitmap, Constants.WindowNames.buy, 60, 70, 38);
            insertWindowName(bitmap, Constants.WindowNames.haggle, 0, 84, 74);
            insertWindowName(bitmap, Constants.WindowNames.number, 0, 98, 38);
            insertWindowName(bitmap, Constants.WindowNames.trade, 38, 98, 64);
            insertWindowName(bitmap, Constants.WindowNames.menu, 0, 112, 50);
            insertWindowName(bitmap, Constants.WindowNames.name, 50, 112, 50);
            insertWindowName(bitmap, Constants.WindowNames.check, 0, 126, 62);
            insertWindowName(bitmap, Constants.WindowNames.min, 63, 126, 36);
            bitmap.Dispose();
            System.GC.Collect();
        }
        #endregion
        #region inserters
        /// <summary>
        /// base 'insert item' method
        /// </summary>
        RImage BaseI(Bitmap source, int id, int[] d, bool transparent)
        {
            
            // d is read as {x, y, width, height}. The same rectangle is both the source region
            // given to CreateNativeBuffer and the one stored on the RImage, together with the id
            // and the transparency flag. BaseI keeps nothing itself; each insert method adds the
            // result to its own dictionary.
            Rectangle lrectangle = new Rectangle(d[0], d[1], d[2], d[3]);
            Bitmap native_buffer = Ddraw.CreateNativeBuffer(source, lrectangle, transparent);
            RImage r = new RImage(id, lrectangle, transparent, native_buffer);
            return r;
        }
        /// <summary>
        /// insert a card
        /// </summary>
        void insertCard(Bitmap source, int id, int x, int y)
        {
            // The size is fixed at 42 by 51 and the piece is always transparent, matching the grid
            // steps in LoadCards.
            RImage r = BaseI(source, id, new int[] { x, y, 42, 51 }, true);
            mCards.Add(id, r);
        }

        /// <summary>
        /// insert window
        /// </summary>
        void insertWindow(Bitmap source, Constants.WindowsId id, int width, int height, bool transparent)
        {
            // Origin overload, used for the full-sheet backgrounds. It passes x and y as 0.
            insertWindow(source, (int)id, 0, 0, width, height, transparent);
        }

        /// <summary>
        /// insert window
        /// </summary>
        void insertWindow(Bitmap source, Constants.WindowsId id, int x, int y, int width, int height, bool transparent)
        {
            // Enum overload. Both it and the origin overload funnel into the int overload below.
            insertWindow(source, (int)id, x, y, width, height, transparent);
        }

        /// <summary>
        /// insert window
        /// </summary>
        void insertWindow(Bitmap source, int id, int x, int y, int width, int height, bool transparent)
        {
            RImage r = BaseI(source, id, new int[] { x, y, width, height }, transparent);
            // Add throws if the id is already present, so each WindowsId may be inserted only once
            // per load.
            mWindows.Add(id, r);
        }
        /// <summary>
        /// insert animation item
        /// </summary>
        void insertAItem(Bitmap source, Constants.AnimationItems id, int x, int y, int width, int height)
        {
            // Casts the enum so named pieces share the int keyspace of the numbered frames in
            // mAnimation.
            insertAItem(source, (int)id, x, y, width, height);
        }
        /// <summary>
        /// insert animation item
        /// </summary>
        void insertAItem(Bitmap source, int id, int x, int y, int width, int height)
        {
            // Animation pieces are always created transparent; the caller chooses no flag.
            RImage r = BaseI(source, id, new int[] { x, y, width, height }, true);
            mAnimation.Add(id, r);
        }
        /// <summary>
        /// insert card feature
        /// </summary>
        void insertCardFeature(Bitmap source, Constants.CardStats id, int x, int y, int width, int height)
        {
            // Casts the enum so the direction pieces share the keyspace of the numbered squares.
            insertCardFeature(source, (int)id, x, y, width, height);

        }
        /// <summary>
        /// insert card feature
        /// </summary>
        void insertCardFeature(Bitmap source, int id, int x, int y, int width, int height)
        {
            // Card features are always created transparent.
            RImage r = BaseI(source, id, new int[] { x, y, width, height }, true);
            mCardFeatures.Add(id, r);
        }
        /// <summary>
        /// insert a card back
        /// </summary>
        void insertCardBacks(Bitmap source, int id, int x, int y)
        {
            // The size is fixed at 84 by 102, matching the 84-pixel step in LoadCardBacks.
            RImage r = BaseI(source, id, new int[] { x, y, 84, 102 }, true);
            mCardBacks.Add(id, r);
        }
        /// <summary>
        /// insert battle stats
        /// </summary>
        void insertDuelInfo(Bitmap source, Constants.DuelingInfo id, int x, int y, int width, int height)
        {
            // The enum is cast once for the RImage id and once for the key, so both carry the same
            // value.
            RImage r = BaseI(source, (int)id, new int[] { x, y, width, height }, true);
            mDuelInfo.Add((int)id, r);
        }
        /// <summary>
        /// insert selection item
        /// </summary>
        void insertSelectionItem(Bitmap source, Constants.CardSelectionItems id, int x, int y, int width, int height, bool transparent)
        {
            // Unlike most inserters, this one takes the transparency flag from its caller.
            RImage r = BaseI(source, (int)id, new int[] { x, y, width, height }, transparent);
            mSelectionItems.Add((int)id, r);
        }
        /// <summary>
        /// insert grid item
        /// </summary>
        void insertGriditem(Bitmap source, int id, int x, int y, int width, int height)
        {
            // Grid items are always created transparent; the caller gives the size, either 28 by
            // 28 or 8 by 12.
            RImage r = BaseI(source, id, new int[] { x, y, width, height }, true);
            mGridItems.Add(id, r);
        }
        /// <summary>
        /// insert score numbers
        /// </summary>
        void insertScoreNumber(Bitmap source, int id, int x, int y, int width)
        {
            // The height is fixed at 44, matching the y step of 44 in LoadScoreNumbers.
            RImage r = BaseI(source, id, new int[] { x, y, width, 44 }, true);
            mScoreNumbers.Add(id, r);
        }
        /// <summary>
        /// insert number or letter
        /// </summary>
        void insertNumLett(Bitmap source, int id, int x, int y, int width, int height)
        {
            // Used both by LoadNumbersLetters and by LoadMNumbersLetters, so mNumLetts can hold
            // pieces cut from two different sheets.
            RImage r = BaseI(source, id, new int[] { x, y, width, height }, true);
            mNumLetts.Add(id, r);
        }
        /// <summary>
        /// insert number or letter
        /// </summary>
        void insertGNumLett(Bitmap source, int id, int x, int y, int width, int height)
        {
            // Also called from LoadMNumbersLetters, with id 79.
            RImage r = BaseI(source, id, new int[] { x, y, width, height }, true);
            mGNumLetts.Add(id, r);
        }
        /// <summary>
        /// insert number or letter
        /// </summary>
        void insertMNumLett(Bitmap source, int id, int x, int y, int width)
        {
            // The height is fixed at 18, which sets the row spacing used throughout
            // LoadMNumbersLetters.
            RImage r = BaseI(source, id, new int[] { x, y, width, 18 }, true);
            mMNumLetts.Add(id, r);
        }
        /// <summary>
        /// insert window name
        /// </summary>
        void insertWindowName(Bitmap source, Constants.WindowNames id, int x, int y, int width)
        {
            // The height is fixed at 14, matching the label rows in LoadWindowNames.
            RImage r = BaseI(source, (int)id, new int[] { x, y, width, 14 }, true);
            mWindowNames.Add((int)id, r);
        }
        #endregion
        #region Requesters
        /// <summary>
        /// request an image
        /// </summary>
        /// <param name="index">index from Constants</param>
        /// <returns>RImage</returns>
        public RImage GetCard(int index)
        {
            // The Dictionary indexer throws KeyNotFoundException for an id that is not loaded, so
            // the null test can only pass on a stored null. The RImage returned is the shared
            // stored instance, released when its category is cleared.
            RImage r = mCards[index];
            if (r != null) return r;
            return null;
        }
        /// <summary>
        /// request an image
        /// </summary>
        /// <param name="index">index from Constants</param>
        /// <returns>RImage</returns>
        public RImage GetWindow(Constants.WindowsId index)
        {
            // The enum value is cast to the key that insertWindow used, so it must be a WindowsId
            // loaded by LoadWindows.
            RImage r = mWindows[(int)index];
            if (r != null) return r;
            return null;
        }
        /// <summary>
        /// request an image
        /// </summary>
        /// <param name="index">index from Constants</param>
        /// <returns>RImage</returns>
        public RImage GetAnimationItem(Constants.AnimationItems index)
        {
            // Forwards to the int overload; named pieces and numbered frames live in the same
            // dictionary.
            return GetAnimationItem((int)index);
        }
        /// <summary>
        /// request an image
        /// </summary>
        /// <param name="index">index from Constants</param>
        /// <returns>RImage</returns>
        public RImage GetAnimationItem(int index)
        {
            // Valid ids are the frames 0 to 23 plus the named values added by LoadAnimationItems;
            // any other id throws.
            RImage r = mAnimation[index];
            if (r != null) return r;
            return null;
        }
        /// <summary>
        /// request an image
        /// </summary>
        /// <param name="index">index from Constants</param>
        /// <returns>RImage</returns>
        public RImage Getfeature(int index)
        {
            // Numbered squares are ids 0 to 18; the direction pieces use their CardStats values.
            RImage r = mCardFeatures[index];
            if (r != null) return r;
            return null;
        }
        /// <summary>
        /// request an image
        /// </summary>
        /// <param name="index">index from Constants</param>
        /// <returns>RImage</returns>
        public RImage Getfeature(Constants.CardStats index)
        {
            // Forwards the CardStats value as its int key.
            return Getfeature((int)index);
        }
        /// <summary>
        /// request an image
        /// </summary>
        /// <param name="index">index from Constants</param>
        /// <returns>RImage</returns>
        public RImage GetBack(int index)
        {
            // Valid ids are 0 to 5, the six backs cut by LoadCardBacks.
            RImage r = mCardBacks[index];
            if (r != null) return r;
            return null;
        }
        /// <summary>
        /// request an image
        /// </summary>
        /// <param name="index">index from Constants</param>
        /// <returns>RImage</returns>
        public RImage GetBack(Constants.CardBacks index)
        {
            // The CardBacks value must equal one of the counter ids 0 to 5 assigned in
            // LoadCardBacks.
            return GetBack((int)index);
        }
        /// <summary>
        /// request an image
        /// </summary>
        /// <param name="index">index from Constants</param>
        /// <returns>RImage</returns>
        public RImage GetDuelInfo(Constants.DuelingInfo index)
        {
            // Throws KeyNotFoundException unless LoadDuelInfo has run and inserted this value.
            RImage r = mDuelInfo[(int)index];
            if (r != null) return r;
            return null;
        }
        /// <summary>
        /// request an image
        /// </summary>
        /// <param name="index">index from Constants</param>
        /// <returns>RImage</returns>
        public RImage GetSelectionItem(Constants.CardSelectionItems index)
        {
            // Throws KeyNotFoundException unless LoadSelectionItems has run and inserted this
            // value.
            RImage r = mSelectionItems[(int)index];
            if (r != null) return r;
            return null;
        }
        /// <summary>
        /// request an image
        /// </summary>
        /// <param name="index">index from Constants</param>
        /// <returns>RImage</returns>
        public RImage GetGriditem(Constants.GridItems index)
        {
            // The GridItems value must equal one of the counter ids 0 to 25 assigned in
            // LoadGridItems.
            RImage r = mGridItems[(int)index];
            if (r != null) return r;
            return null;
        }
        /// <summary>
        /// request an image
        /// </summary>
        /// <param name="index">index from Constants</param>
        /// <returns>RImage</returns>
        public RImage GetScoreNumber(Constants.ScoreNumbers index)
        {
            // The ScoreNumbers value must equal an id 0 to 21, that is 2 × column + variant.
            RImage r = mScoreNumbers[(int)index];
            if (r != null) return r;
            return null;
        }
        /// <summary>
        /// request an image
        /// </summary>
        /// <param name="index">index from Constants</param>
        /// <returns>RImage</returns>
        public RImage GetNumLett(Constants.NumLetts index)
        {
            // The NumLetts value must equal a counter id from LoadNumbersLetters (0 to 122) or the
            // extra id 123.
            return GetNumLett((int)index);
        }
        /// <summary>
        /// request an image
        /// </summary>
        /// <param name="index">index from Constants</param>
        /// <returns>RImage</returns>
        public RImage GetNumLett(int index)
        {
            // Throws for an id never inserted, such as 123 when LoadMNumbersLetters has not yet
            // run.
            RImage r = mNumLetts[index];
            if (r != null) return r;
            return null;
        }
        /// <summary>
        /// request an image
        /// </summary>
        /// <param name="index">index from Constants</param>
        /// <returns>RImage</returns>
        public RImage GetGNumLett(Constants.GNumLetts index)
        {
            // The GNumLetts value must equal a counter id from LoadGNumbersLetters (0 to 78) or
            // the extra id 79.
            return GetGNumLett((int)index);
        }
        /// <summary>
        /// request an image
        /// </summary>
        /// <param name="index">index from Constants</param>
        /// <returns>RImage</returns>
        public RImage GetGNumLett(int index)
        {
            // Throws for an id never inserted, such as 79 before LoadMNumbersLetters has run.
            RImage r = mGNumLetts[index];
            if (r != null) return r;
            return null;
        }
        /// <summary>
        /// request an image
        /// </summary>
        /// <param name="index">index from Constants</param>
        /// <returns>RImage</returns>
        public RImage GetMNumLett(Constants.Mini index)
        {
            // The Mini value must equal an id from LoadMNumbersLetters, 0 to 81.
            return GetMNumLett((int)index);
        }
        /// <summary>
        /// request an image
        /// </summary>
        /// <param name="index">index from Constants</param>
        /// <returns>RImage</returns>
        public RImage GetMNumLett(int index)
        {
            // Throws KeyNotFoundException until LoadMNumbersLetters has run.
            RImage r = mMNumLetts[index];
            if (r != null) return r;
            return null;
        }
        /// <summary>
        /// request an image
        /// </summary>
        /// <param name="index">index from Constants</param>
        /// <returns>RImage</returns>
        public RImage GetWindowName(Constants.WindowNames index)
        {
            // Throws KeyNotFoundException unless LoadWindowNames has run and inserted this value.
            RImage r = mWindowNames[(int)index];
            if (r != null) return r;
            return null;
        }
        #endregion
    }
}
