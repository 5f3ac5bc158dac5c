/*
 * Keeps player profiles in one encrypted text file named Settings\Users.txt, in the folder of the
 * running module. The text uses a hand-built tag format and is not written or read through an XML
 * library. Save and Remove build each profile's text with BlockS, either from the live values held
 * in Main or from stored ProfileData entries, and pass the whole string to EncryptFile. Load
 * reverses this: DecryptFile returns the plain text, and a character-by-character scanner rebuilds
 * Profiles, including each profile's queued duels with their cards, board, bricks and game logs,
 * and its owned cards. Reader and writer must agree exactly on tag names, field order and
 * separators, so a change on one side needs the same change on the other.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Reflection;
using System.IO;
using System.Globalization;

using System.Security.Cryptography;

namespace Tetra_Master.Settings
{
    public class IO
    {
        private CardData card = new CardData();
        /// <summary>
        /// Stat helper used only while loading cards. Max_Stat supplies a stat array for a card
        /// face, and XP_to_RStat turns a stored XP value into the stat placed in that array.
        /// </summary>
        private DrawWindow _Draw = new DrawWindow();

        /// <summary>
        /// Profiles keyed by position, 0 to Count-1, in file order. Load fills this dictionary,
        /// while Save and Remove point the field at Main.Profiles before writing.
        /// </summary>
        Dictionary<int, ProfileData> Profiles = new Dictionary<int, ProfileData>();

        /// <summary>
        /// Returns the dictionary itself, not a copy, so a caller sees a later Load clear and
        /// refill it, until Save or Remove repoint the field.
        /// </summary>
        public Dictionary<int, ProfileData> Profile_list()
        {
            return Profiles;
        }

        /// <summary>
        /// Full path of the settings file next to the running module, or null while that file does
        /// not exist yet. Load treats null as "nothing saved", and the result can change from null
        /// to a path once Save has written the file.
        /// </summary>
        public string FilePath
        {
            get
            {
                // The path is derived from the module's location, not the working directory, so
                // the same file is found wherever the program is started from.
                string executable = Assembly.GetExecutingAssembly().GetModules()[0].FullyQualifiedName;
                FileInfo file = new FileInfo(executable);
                string directory = file.Directory.FullName;
                string path = string.Format("{0}\\Settings\\Users.txt", directory);

                FileInfo new_file = new FileInfo(path);
                if (new_file.Exists)
                {
                    return path;
                }
                else { return null; }
            }
        }

        /// <summary>
        /// Encrypts the string passed as inputFile, which is the text itself and not a path, and
        /// writes the result to the path outputFile, replacing any existing file. Returns true on
        /// success. On any exception it prints the exception to the console and returns false. Save
        /// and Remove pass the whole profile text here.
        /// </summary>
        public bool EncryptFile(string inputFile, string outputFile)
        {

            try
            {

                // Must be the same literal as in DecryptFile, or saved files can no longer be read
                // back.
                string password = @"KEY_PLACEHOLDER_";

                ASCIIEncoding AE = new ASCIIEncoding();
                // These bytes are used as both key and IV. The IV must match the default 128-bit
                // block size, so the password has to be exactly 16 ASCII characters or the
                // encryptor cannot be created.
                byte[] key = AE.GetBytes(password);

                string cryptFile = outputFile;
                // File.Delete does nothing when the file is missing, so the very first save goes
                // through.
                System.IO.File.Delete(cryptFile);
                FileStream fsCrypt = new FileStream(cryptFile, FileMode.Create);

                // RijndaelManaged defaults to CBC mode with PKCS7 padding and a 128-bit block.
                // DecryptFile relies on the same defaults to strip the padding.
                RijndaelManaged RMCrypto = new RijndaelManaged();

                ICryptoTransform ct = RMCrypto.CreateEncryptor(key, key);

                CryptoStream cs = new CryptoStream(fsCrypt, ct, CryptoStreamMode.Write);

                // ASCII encoding turns every character outside 0 to 127, for example in a
                // username, into '?'. Such characters do not survive a save and load.
                byte[] arrInput = AE.GetBytes(inputFile);

                cs.Write(arrInput, 0, arrInput.Length);
                // Pads and writes the last partial block, so the file length is always a whole
                // number of 16-byte blocks.
                cs.FlushFinalBlock();

                cs.Close();
                fsCrypt.Close();

                return true;

            }

            catch (Exception ex)

            {

                // The failure is only reported on the console. The caller learns of it only
                // through the false return.
                Console.WriteLine("Exception: {0}", ex.ToString());

                return false;

            }

        }

        /// <summary>
        /// Decrypts the whole file at inputFile with the same key and IV as EncryptFile and returns
        /// its text. Nothing is caught here, so a missing file or a bad key or padding throws to
        /// the caller, Load.
        /// </summary>
        public string DecryptFile(string inputFile)
        {

            string password = @"KEY_PLACEHOLDER_";

            ASCIIEncoding AE = new ASCIIEncoding();
            byte[] key = AE.GetBytes(password);

            // The file is closed even when a damaged file fails to decrypt.
            using (FileStream fsToDecrypt = new FileStream(inputFile, FileMode.Open))
            {
                RijndaelManaged RMCrypto = new RijndaelManaged();

                // Decryption happens as bytes are pulled through this stream, so the file never
                // holds plain text.
                CryptoStream csToDecrypt = new CryptoStream(fsToDecrypt, RMCrypto.CreateDecryptor(key, key), CryptoStreamMode.Read);

                // The buffer is sized to the encrypted length, which is never smaller than the
                // plain text because padding only adds bytes. For example, a 37-byte text encrypts
                // to 48 bytes.
                byte[] arrToDecrypt = new byte[fsToDecrypt.Length];

                // Bytes past the end of the plain text stay zero and become '\0' characters in the
                // string. Load's scanner matches no tag on them and steps over them one by one.
                csToDecrypt.Read(arrToDecrypt, 0, arrToDecrypt.Length);

                string retu = "";

                // ASCII decoding mirrors the encoding EncryptFile used, one byte per character.
                retu = AE.GetString(arrToDecrypt, 0, arrToDecrypt.Length);

                csToDecrypt.Close();
                fsToDecrypt.Close();

                return retu;
            }
        }

        /// <summary>
        /// Rebuilds Profiles from the settings file and sets Main.FileExists; when there is no file
        /// it leaves Profiles untouched. The scanner moves through the text by index. At each
        /// position it skips one '&lt;' and looks at the next three characters. If they name a
        /// known tag, it reads the value up to the next '&lt;' and jumps past the closing tag. Any
        /// other character is passed over one at a time, which is how stray characters and the rest
        /// of closing tags are absorbed.
        /// </summary>
        public void Load()
        {
            // FilePath is evaluated here and again below, and each time checks that the file
            // exists.
            if (FilePath != null)
            {
                string strings = "";
                strings = DecryptFile(FilePath);
                // Set as soon as the file exists, before parsing, so it stays true even if the
                // parse throws.
                Main.FileExists = true;

                // counter0 is the key of the profile being filled. It only advances at an end tag,
                // so every field tag after ids writes into the same ProfileData.
                int counter0 = 0;
                // Cleared so a repeated Load does not collide with keys left over from an earlier
                // one.
                Profiles.Clear();

                string xml_val = "";
                bool end_line = false;

                ProfileData profile = new ProfileData();

                // Malformed numbers make int.Parse throw, and nothing in Load catches it, so the
                // exception reaches Load's caller with Profiles partly rebuilt.
                for (int i = 0; i < strings.Length; i++)
                {
                    // Skipping the opening '<' puts i on the first letter of the tag name, which
                    // the three-character switch below matches.
                    if (strings.Substring(i, 1) == "<")
                    {
                        i++;
                    }

                    end_line = false;
                    xml_val = "";
                    // Guards the three-character Substring near the end of the text. The value
                    // loops below do not check length and depend on every value being closed by
                    // '<'.
                    if (i + 2 < strings.Length)
                    {
                        switch (strings.Substring(i, 3))
                        {
                            case "ids":
                                // Skips "ids>". For "<ids>7</ids>", i is on the 'i' here and lands
                                // on '7'.
                                i += 4;
                                while (!end_line)
                                {
                                    if (strings.Substring(i, 1) != "<")
                                    {
                                        xml_val += strings.Substring(i, 1);
                                        i++;
                                    }
                                    else
                                    {
                                        // A new ProfileData is made for each ids tag and stored
                                        // under counter0, so ids must open every profile block. A
                                        // second ids before an end tag would reuse the key, and
                                        // Dictionary.Add would throw.
                                        profile = new ProfileData();
                                        Profiles.Add(counter0, profile);
                                        Profiles[counter0].ProfileNumber = int.Parse(xml_val);
                                        end_line = true;
                                    }
                                }
                                // i is on the '<' of "</ids>". Adding 5 puts it on the closing
                                // '>', and the for loop's increment steps past it.
                                i += 5;
                                break;

                            case "dts":
                                // Skips "dts>" to the first digit of the timestamp.
                                i += 4;
                                while (!end_line)
                                {
                                    if (strings.Substring(i, 1) != "<")
                                    {
                                        xml_val += strings.Substring(i, 1);
                                        i++;
                                    }
                                    else
                                    {
                                        string[] dttm = new string[6]; ;
                                        // Splits the six fields BlockS writes: month, day, year,
                                        // hour, minute and second, in that order. Fewer than six
                                        // parts make the indexing below throw.
                                        string[] mchine_tme = xml_val.Split('.');
                                        //these should be 2 numbers

                                        dttm[0] = mchine_tme[0];
                                        dttm[1] = mchine_tme[1];
                                        dttm[2] = mchine_tme[2];
                                        dttm[3] = mchine_tme[3];
                                        dttm[4] = mchine_tme[4];
                                        dttm[5] = mchine_tme[5];

                                        // Kept as text, not as a DateTime, so BlockS can write it
                                        // back unchanged for profiles that are not the live one.
                                        Profiles[counter0].DateTime = dttm;

                                        end_line = true;
                                    }
                                }
                                i += 5;
                                break;
                            case "gss":
                                i += 4;
                                while (!end_line)
                                {
                                    if (strings.Substring(i, 1) != "<")
                                    {
                                        xml_val += strings.Substring(i, 1);
                                        i++;
                                    }
                                    else
                                    {
                                        // A comma list of integers in the order BlockS wrote them.
                                        // For example, "1,0,3" becomes {1,0,3}.
                                        string[] nums = xml_val.Split(',');
                                        int[] game = new int[nums.Length];

                                        for (int p = 0; p < game.Length; p++)
                                        {
                                            game[p] = int.Parse(nums[p]);
                                        }

                                        Profiles[counter0].GameSettings = game;
                                        end_line = true;
                                    }
                                }
                                i += 5;
                                break;
                            case "nme":
                                i += 4;
                                while (!end_line)
                                {
                                    if (strings.Substring(i, 1) != "<")
                                    {
                                        xml_val += strings.Substring(i, 1);
                                        i++;
                                    }
                                    else
                                    {
                                        // The name is everything between the tags, so a name
                                        // containing '<' would be cut at that character.
                                        Profiles[counter0].Username = xml_val;
                                        end_line = true;
                                    }
                                }
                                i += 5;
                                break;
                            case "ups":
                                i += 4;
                                while (!end_line)
                                {
                                    if (strings.Substring(i, 1) != "<")
                                    {
                                        xml_val += strings.Substring(i, 1);
                                        i++;
                                    }
                                    else
                                    {
                                        // Same comma-list format as gss; it holds the profile's
                                        // UserProfile values.
                                        string[] nums = xml_val.Split(',');
                                        int[] ups = new int[nums.Length];

                                        for (int p = 0; p < ups.Length; p++)
                                        {
                                            ups[p] = int.Parse(nums[p]);
                                        }

                                        Profiles[counter0].UserProfile = ups;
                                        end_line = true;
                                    }
                                }
                                i += 5;
                                break;
                            case "bfo":
                                // This is the duel queue. Each entry "<bNN>…</bNN>" holds an eid
                                // tag, an sts tag, five bce tags, and optionally five bcu tags and
                                // one each of bks, gos and log. The inner loop dispatches on a
                                // single character: 'b', 'e', 's', 'g', 'l' or '/'. A '<' or
                                // anything else falls to the default and is stepped over.
                                i += 4;
                                // counter2 is the next free key in this profile's Queue. It
                                // advances once per closed entry.
                                int counter2 = 0;
                                DuelChoices duel_set = new DuelChoices();

                                bool keep_going = true;

                                // Holds the number text of the entry being read, such as "03" for
                                // "<b03>". It stays "-1" until an entry opens, so no closing tag
                                // can match before then.
                                string entry_num = "-1";
                                while (keep_going)
                                {
                                    end_line = false;
                                    xml_val = "";
                                    // end_line was just reset, so the step at the end of the loop
                                    // moves i on unless the chosen case sets it again.
                                    switch (strings.Substring(i, 1))
                                    {
                                        case "b":
                                            //this should be the duelset
                                            i++;
                                            // After the 'b', the next two characters separate
                                            // card, brick and board-cell tags ("ce", "cu", "ks")
                                            // from an entry number such as "00".
                                            switch (strings.Substring(i, 2))
                                            {
                                                case "fo":
                                                    i += 4;
                                                    break;
                                                case "ce":
                                                    // Skips "ce>" so i is on the first value character.
                                                    i += 3;
                                                    //this is our enemy cards                    
                                                    while (!end_line)
                                                    {
                                                        if (strings.Substring(i, 1) != "<")
                                                        {
                                                            xml_val += strings.Substring(i, 1);
                                                            i++;
                                                        }
                                                        else
                                                        {
                                                            // Fields come in BlockS order: face, eight arrow
                                                            // digits, three XP values as "a.b.c", the three _p
                                                            // values as "a.b.c", ownership, battle deck, deck
                                                            // number and grid place.
                                                            string[] temp = xml_val.Split(',');

                                                            //data needed first
                                                            int card_face = int.Parse(temp[0]);
                                                            int[] held = new int[8];

                                                            // Each arrow is one character. For example,
                                                            // "10200013" gives held {1,0,2,0,0,0,1,3}, so an
                                                            // arrow value must be a single digit to read back.
                                                            for (int z = 0; z < temp[1].Length; z++)
                                                            {
                                                                held[z] = int.Parse(temp[1].Substring(z, 1));
                                                            }

                                                            string[] held1 = temp[2].Split('.');
                                                            string[] held2 = temp[3].Split('.');


                                                            // s1 starts as Max_Stat's array for this face. It
                                                            // must have at least four slots, since index 3 is
                                                            // written below.
                                                            int[] s1 = _Draw.Max_Stat(card_face);
                                                            int[] s2 = new int[3];
                                                            int[] s3 = new int[3];

                                                            // Slots 0, 2 and 3 are replaced with XP_to_RStat of
                                                            // the three stored XP values. Slot 1 keeps whatever
                                                            // Max_Stat put there.
                                                            s1[0] = _Draw.XP_to_RStat(int.Parse(held1[0]));
                                                            s1[2] = _Draw.XP_to_RStat(int.Parse(held1[1]));
                                                            s1[3] = _Draw.XP_to_RStat(int.Parse(held1[2]));

                                                            // s2 keeps the raw XP values and s3 the raw _p
                                                            // values, so the card receives both the stats and
                                                            // the numbers they came from.
                                                            s2[0] = int.Parse(held1[0]);
                                                            s2[1] = int.Parse(held1[1]);
                                                            s2[2] = int.Parse(held1[2]);

                                                            s3[0] = int.Parse(held2[0]);
                                                            s3[1] = int.Parse(held2[1]);
                                                            s3[2] = int.Parse(held2[2]);

                                                            int ownership = int.Parse(temp[4]);
                                                            int battle_deck = int.Parse(temp[5]);
                                                            int deck_number = int.Parse(temp[6]);
                                                            int grid_place = int.Parse(temp[7]);

                                                            BattleCard bc = new BattleCard(card_face, held, s1, s2, s3, ownership, battle_deck, deck_number, grid_place);

                                                            // Keyed by Count, so the five cards get keys 0 to 4
                                                            // in file order. These are the keys BlockS later
                                                            // reads as e_cards[t].
                                                            duel_set.e_cards.Add(duel_set.e_cards.Count, bc);
                                                            end_line = true;
                                                        }
                                                    }
                                                    //skips over 'ce>'
                                                    i += 6;
                                                    break;
                                                case "cu":
                                                    i += 3;
                                                    while (!end_line)
                                                    {
                                                        if (strings.Substring(i, 1) != "<")
                                                        {
                                                            xml_val += strings.Substring(i, 1);
                                                            i++;
                                                        }
                                                        else
                                                        {
                                                            // Every field shifts by one, because a second field,
                                                            // written from Main_DeckNumber, follows the face. It
                                                            // is passed to BattleCard as card_face_id.
                                                            string[] temp = xml_val.Split(',');

                                                            //data needed first
                                                            int card_face = int.Parse(temp[0]);
                                                            int card_face_id = int.Parse(temp[1]);
                                                            int[] held = new int[8];

                                                            for (int z = 0; z < temp[2].Length; z++)
                                                            {
                                                                held[z] = int.Parse(temp[2].Substring(z, 1));
                                                            }

                                                            string[] held1 = temp[3].Split('.');
                                                            string[] held2 = temp[4].Split('.');

                                                            int[] s1 = _Draw.Max_Stat(card_face);
                                                            int[] s2 = new int[3];
                                                            int[] s3 = new int[3];

                                                            s1[0] = _Draw.XP_to_RStat(int.Parse(held1[0]));
                                                            s1[2] = _Draw.XP_to_RStat(int.Parse(held1[1]));
                                                            s1[3] = _Draw.XP_to_RStat(int.Parse(held1[2]));

                                                            s2[0] = int.Parse(held1[0]);
                                                            s2[1] = int.Parse(held1[1]);
                                                            s2[2] = int.Parse(held1[2]);

                                                            s3[0] = int.Parse(held2[0]);
                                                            s3[1] = int.Parse(held2[1]);
                                                            s3[2] = int.Parse(held2[2]);

                                                            int ownership = int.Parse(temp[5]);
                                                            int battle_deck = int.Parse(temp[6]);
                                                            int deck_number = int.Parse(temp[7]);
                                                            int grid_place = int.Parse(temp[8]);

                                                            BattleCard bc = new BattleCard(card_face, card_face_id, held, s1, s2, s3, ownership, battle_deck, deck_number, grid_place);
                                                            // Keyed 0 to 4 in file order, like e_cards, and read
                                                            // back by BlockS with the same keys.
                                                            duel_set.y_cards.Add(duel_set.y_cards.Count, bc);
                                                            end_line = true;
                                                        }
                                                    }
                                                    i += 6;
                                                    break;
                                                case "ks":
                                                    i += 3;
                                                    while (!end_line)
                                                    {
                                                        if (strings.Substring(i, 1) != "<")
                                                        {
                                                            xml_val += strings.Substring(i, 1);
                                                            i++;
                                                        }
                                                        else
                                                        {
                                                            // Up to six "a.b" pairs are written, one per brick
                                                            // row.
                                                            string[] nums = xml_val.Split(',');
                                                            int[,] bricks = new int[6, 2];
                                                            //pieces of the game we need

                                                            for (int a = 0; a < 6; a++)
                                                            {
                                                                // Pairs fill rows from 0, and rows without a pair
                                                                // get -1 in column 0 while keeping 0 in column 1.
                                                                // Rows 1 and 4 saved as "2.3,5.1" come back as rows
                                                                // 0 and 1, so the original row positions are not
                                                                // kept.
                                                                if (a < nums.Length)
                                                                {
                                                                    string[] cready = nums[a].Split('.');

                                                                    bricks[a, 0] = int.Parse(cready[0]);
                                                                    bricks[a, 1] = int.Parse(cready[1]);
                                                                }
                                                                else
                                                                {
                                                                    bricks[a, 0] = -1;
                                                                }
                                                            }
                                                            duel_set.bricks = bricks;
                                                            end_line = true;
                                                        }
                                                    }
                                                    i += 6;
                                                    break;
                                                default:
                                                    // Any other two characters after 'b' are the entry
                                                    // number; "<b07>" gives entry_num "07". A new
                                                    // DuelChoices is started so nothing from the
                                                    // previous entry carries over.
                                                    entry_num = strings.Substring(i, 2);
                                                    // Skips the two digits and '>' so i rests on the '<'
                                                    // before eid.
                                                    i += 3;
                                                    duel_set = new DuelChoices();
                                                    break;
                                            }
                                            break;
                                        case "e":
                                            // Skips "eid>" to the first digit.
                                            i += 4;
                                            while (!end_line)
                                            {
                                                if (strings.Substring(i, 1) != "<")
                                                {
                                                    xml_val += strings.Substring(i, 1);
                                                    i++;
                                                }
                                                else
                                                {
                                                    duel_set.User_id = int.Parse(xml_val);
                                                    end_line = true;
                                                }
                                            }
                                            // Jumps from the '<' of "</eid>" to the '<' after it.
                                            // Because end_line is true, the step below is skipped,
                                            // and the next pass moves over that '<' through the
                                            // default case.
                                            i += 6;
                                            break;
                                        case "s":
                                            i += 4;
                                            while (!end_line)
                                            {
                                                if (strings.Substring(i, 1) != "<")
                                                {
                                                    xml_val += strings.Substring(i, 1);
                                                    i++;
                                                }
                                                else
                                                {
                                                    // The sts value holds skill, wager type, wager
                                                    // amount, and a spool pair "a.b".
                                                    string[] nums = xml_val.Split(',');

                                                    // Parsed with the invariant culture, matching how
                                                    // BlockS writes it, so the decimal mark is always
                                                    // '.'.
                                                    duel_set.skill = double.Parse(nums[0], CultureInfo.InvariantCulture);

                                                    duel_set.wager_type = int.Parse(nums[1]);

                                                    duel_set.wager_amount = int.Parse(nums[2]);

                                                    //spool
                                                    string[] spool = nums[3].Split('.');
                                                    // The spool pair is kept as a two-element array, in
                                                    // the order written.
                                                    int[] s = new int[2];

                                                    s[0] = int.Parse(spool[0]);
                                                    s[1] = int.Parse(spool[1]);

                                                    duel_set.spool = s;

                                                    end_line = true;
                                                }
                                            }
                                            i += 6;
                                            break;
                                        case "g":
                                            // Skips "gos>"; gos is the only tag at this level that
                                            // starts with 'g'.
                                            i += 4;
                                            while (!end_line)
                                            {
                                                if (strings.Substring(i, 1) != "<")
                                                {
                                                    xml_val += strings.Substring(i, 1);
                                                    i++;
                                                }
                                                else
                                                {
                                                    // Each part is "cell.owner.id". For example, "5.1.3"
                                                    // puts "e_3" into grid_objects[5]. Cells not listed
                                                    // stay null.
                                                    string[] nums = xml_val.Split(',');
                                                    string[] grid_objects = new string[16];
                                                    string[] temp;
                                                    for (int j = 0; j < nums.Length; j++)
                                                    {
                                                        //0 - grid location
                                                        //1 - card owner 0 green, 1 blue, 2 yellow
                                                        //2 - id actually 0-4
                                                        temp = nums[j].Split('.');

                                                        // Owners 0, 1 and 2 map to the prefixes "g_", "e_"
                                                        // and "y_". Any other owner leaves the cell unset.
                                                        switch (int.Parse(temp[1]))
                                                        {
                                                            case 0:
                                                                grid_objects[int.Parse(temp[0])] = "g_" + temp[2];
                                                                break;
                                                            case 1:
                                                                grid_objects[int.Parse(temp[0])] = "e_" + temp[2];
                                                                break;
                                                            case 2:
                                                                grid_objects[int.Parse(temp[0])] = "y_" + temp[2];
                                                                break;
                                                        }
                                                    }

                                                    duel_set.grid_objects = grid_objects;

                                                    end_line = true;
                                                }

                                            }

                                            i += 6;
                                            break;
                                        case "l":
                                            // Skips "log>" and the '<' of the first game tag, so i
                                            // rests on that tag's 'g'.
                                            i += 5;
                                            //<g00>: 00 cont from 0-9
                                            int c2 = 0;
                                            // start_game_count numbers the games in file order.
                                            // The digits inside the game tag are never read.
                                            int start_game_count = 0;
                                            bool tag_done = false;
                                            bool entry_done = false;
                                            while (!end_line)
                                            {
                                                // Each pass reads one game entry. Reaching "/log"
                                                // ends the log instead.
                                                if (strings.Substring(i, 4) != "/log")
                                                {
                                                    DuelLog game_log = new DuelLog();
                                                    entry_done = false;
                                                    while (!entry_done)
                                                    {
                                                        // curr_log and c2 are reset for every piece, so each
                                                        // tag is read from the start of xml_val.
                                                        string curr_log = "";
                                                        tag_done = false;
                                                        c2 = 0;
                                                        // Characters are gathered up to the next '<'.
                                                        // xml_val then holds one tag's name, its '>' and its
                                                        // values, or the rest of a closing tag.
                                                        if (strings.Substring(i, 1) != "<")
                                                        {
                                                            xml_val += strings.Substring(i, 1);
                                                            i++;
                                                        }
                                                        else
                                                        {
                                                            // The '<' is appended so the value loops below,
                                                            // which walk xml_val, find where the values end.
                                                            xml_val += "<";
                                                            // Dispatches on the first letter of the gathered
                                                            // text. Opening game tags, most closing tags and
                                                            // unknown letters add nothing.
                                                            switch (xml_val.Substring(0, 1))
                                                            {
                                                                case "g":

                                                                    break;
                                                                case "b":
                                                                    // Skips a three-letter name and '>' inside xml_val,
                                                                    // so every entry tag under a game must have a
                                                                    // three-letter name.
                                                                    c2 += 4;
                                                                    while (!tag_done)
                                                                    {
                                                                        if (xml_val.Substring(c2, 1) != "<")
                                                                        {
                                                                            curr_log += xml_val.Substring(c2, 1);
                                                                            c2++;
                                                                        }
                                                                        else
                                                                        {
                                                                            // Five fields; the fourth is a pair "a.b" that
                                                                            // reaches BaseStats as a two-element array.
                                                                            string[] k_sets = curr_log.Split(',');
                                                                            string[] k_set = k_sets[3].Split('.');

                                                                            int[] k_round = new int[2];

                                                                            k_round[0] = int.Parse(k_set[0]);
                                                                            k_round[1] = int.Parse(k_set[1]);

                                                                            //transfers to card
                                                                            //base stats, modifications
                                                                            game_log.BaseStats(int.Parse(k_sets[0]), int.Parse(k_sets[1]), int.Parse(k_sets[2]), k_round, int.Parse(k_sets[4]));

                                                                            tag_done = true;
                                                                        }
                                                                    }
                                                                    break;
                                                                case "a":
                                                                    c2 += 4;
                                                                    while (!tag_done)
                                                                    {
                                                                        if (xml_val.Substring(c2, 1) != "<")
                                                                        {
                                                                            curr_log += xml_val.Substring(c2, 1);
                                                                            c2++;
                                                                        }
                                                                        else
                                                                        {
                                                                            // Three fields; the third is a pair "a.b" passed to
                                                                            // Attack as a two-element array.
                                                                            string[] k_sets = curr_log.Split(',');
                                                                            string[] k_set = k_sets[2].Split('.');

                                                                            int[] k_round = new int[2];

                                                                            k_round[0] = int.Parse(k_set[0]);
                                                                            k_round[1] = int.Parse(k_set[1]);

                                                                            game_log.Attack(int.Parse(k_sets[0]), int.Parse(k_sets[1]), k_round);

                                                                            tag_done = true;
                                                                        }
                                                                    }
                                                                    break;
                                                                case "c":
                                                                    c2 += 4;
                                                                    while (!tag_done)
                                                                    {
                                                                        if (xml_val.Substring(c2, 1) != "<")
                                                                        {
                                                                            curr_log += xml_val.Substring(c2, 1);
                                                                            c2++;
                                                                        }
                                                                        else
                                                                        {
                                                                            // Holds up to seven "a.b.c" triples, with unused
                                                                            // rows marked by -1 in column 0. For example,
                                                                            // "3.1.2,5.0.4" fills rows 0 and 1 and leaves rows 2
                                                                            // to 6 at -1.
                                                                            int[,] k_set = new int[7, 3];
                                                                            for (int ck = 0; ck < 7; ck++) k_set[ck, 0] = -1;
                                                                            string[] k_sets = curr_log.Split(',');
                                                                            for (int ck = 0; ck < k_sets.Length; ck++)
                                                                            {
                                                                                string[] k_val = k_sets[ck].Split('.');

                                                                                k_set[ck, 0] = int.Parse(k_val[0]);
                                                                                k_set[ck, 1] = int.Parse(k_val[1]);
                                                                                k_set[ck, 2] = int.Parse(k_val[2]);

                                                                            }

                                                                            game_log.InCombo(k_set);

                                                                            tag_done = true;
                                                                        }
                                                                    }
                                                                    break;
                                                                case "f":
                                                                    c2 += 4;
                                                                    while (!tag_done)
                                                                    {
                                                                        if (xml_val.Substring(c2, 1) != "<")
                                                                        {
                                                                            curr_log += xml_val.Substring(c2, 1);
                                                                            c2++;
                                                                        }
                                                                        else
                                                                        {
                                                                            // Same layout as the combo tag, with room for eight
                                                                            // triples.
                                                                            int[,] k_set = new int[8, 3];
                                                                            for (int ck = 0; ck < 8; ck++) k_set[ck, 0] = -1;
                                                                            string[] k_sets = curr_log.Split(',');
                                                                            for (int ck = 0; ck < k_sets.Length; ck++)
                                                                            {
                                                                                string[] k_val = k_sets[ck].Split('.');

                                                                                k_set[ck, 0] = int.Parse(k_val[0]);
                                                                                k_set[ck, 1] = int.Parse(k_val[1]);
                                                                                k_set[ck, 2] = int.Parse(k_val[2]);

                                                                            }

                                                                            game_log.InFlip(k_set);

                                                                            tag_done = true;
                                                                        }
                                                                    }
                                                                    break;
                                                                case "/":
                                                                    // Only a closing tag whose name starts with 'g' ends
                                                                    // the game. Closing tags of the other entries are
                                                                    // passed over.
                                                                    if (xml_val.Substring(1, 1) == "g")
                                                                    {
                                                                        entry_done = true; //this ends the loop for the current game entry
                                                                    }
                                                                    break;

                                                            }
                                                            xml_val = "";
                                                            // Steps past the '<' that ended this piece, onto the
                                                            // first character of the next tag's name.
                                                            i++;

                                                        }
                                                    }
                                                    // After a game's closing tag, i is on the 'g' of the
                                                    // next game or on the '/' of "/log".
                                                    duel_set.Log[start_game_count] = game_log;
                                                    start_game_count++;
                                                }
                                                else
                                                {
                                                    end_line = true;
                                                    // From the '/' of "/log>", six characters reach the
                                                    // '/' of the entry's closing tag, which the '/' case
                                                    // handles on the next pass.
                                                    i += 6;
                                                }
                                            }
                                            break;
                                        case "/":
                                            i++;
                                            // "bfo" here means the whole queue has ended. i += 2
                                            // and the step below leave i on the final '>', which
                                            // the outer for loop steps past.
                                            if (strings.Substring(i, 3) == "bfo")
                                            {
                                                keep_going = false;
                                                i += 2;
                                            }
                                            else if (strings.Substring(i, 3) == ("b" + entry_num))
                                            {
                                                // A matching close tag, such as "b03" for entry
                                                // "03", commits the entry under counter2. Entries
                                                // are added only here, so one without its close tag
                                                // is never stored.
                                                Profiles[counter0].Queue.Add(counter2, duel_set);
                                                counter2++;

                                                // Moves past "bNN>" to the following '<'.
                                                i += 4;
                                            }
                                            break;
                                        default:
                                            break;
                                    }
                                    // Steps one character unless the case already landed exactly
                                    // on the next '<'.
                                    if (!end_line) { i++; }
                                }
                                break;
                            case "crd":
                                i += 4;
                                while (!end_line)
                                {
                                    if (strings.Substring(i, 1) != "<")
                                    {
                                        xml_val += strings.Substring(i, 1);
                                        i++;
                                    }
                                    else
                                    {
                                        // Fields: face, the card's Stats[1], eight arrow digits,
                                        // then PowerXP, PhysXP and MagXP.
                                        string[] nums = xml_val.Split(',');

                                        int face = int.Parse(nums[0]);
                                        _Draw.Max_Stat(face);

                                        int[] ss = new int[4];
                                        int[] ss2 = new int[3];

                                        // Slots 0, 2 and 3 of ss get XP_to_RStat of the three XP
                                        // values, while ss2 keeps the raw values. Slot 1 is the
                                        // stored Stats[1] as written.
                                        ss[0] = _Draw.XP_to_RStat(int.Parse(nums[3]));
                                        ss2[0] = int.Parse(nums[3]);
                                        ss[1] = int.Parse(nums[1]);
                                        ss[2] = _Draw.XP_to_RStat(int.Parse(nums[4]));
                                        ss2[1] = int.Parse(nums[4]);
                                        ss[3] = _Draw.XP_to_RStat(int.Parse(nums[5]));
                                        ss2[2] = int.Parse(nums[5]);

                                        int[] hold = new int[8];

                                        // Exactly eight characters are read here, unlike the duel
                                        // cards, so this field must hold exactly eight digits.
                                        for (int h = 0; h < 8; h++)
                                        {
                                            hold[h] = int.Parse(nums[2].Substring(h, 1));
                                        }

                                        // The constructor gets the face, the rebuilt stats, the
                                        // arrows and the three raw XP values.
                                        CardData temp_card = new CardData(int.Parse(nums[0]), ss, hold, ss2[0], ss2[1], ss2[2]);

                                        // CardGrid counts how many owned cards share each face,
                                        // indexed by face number.
                                        Profiles[counter0].CardGrid[face]++;

                                        // Keyed by Count, giving keys 0 to n-1 in file order,
                                        // which is the index BlockS reads them back with.
                                        Profiles[counter0].UserCards.Add(Profiles[counter0].UserCards.Count, temp_card);
                                        end_line = true;
                                    }
                                }

                                i += 6;
                                break;
                            case "end":
                                // Jumps over "end>", the number and into the closing tag, assuming
                                // the end number has as many digits as ProfileNumber, which is how
                                // BlockS writes it. The scanner then steps over what remains of
                                // the tag, and counter0 moves on so the next ids starts a new
                                // profile.
                                i += 7 + Profiles[counter0].ProfileNumber.ToString().Length;
                                counter0++;
                                break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Writes every known profile back to the file. The profile whose ProfileNumber equals
        /// Main.profile_id is replaced by the live state held in Main. If no profile matches, the
        /// live profile is added after the others, and with no profiles at all it is the only
        /// block. Profiles are written in dictionary enumeration order, which is the order Load
        /// will rebuild them in.
        /// </summary>
        public void Save()
        {
            string save = "";

            // Profiles now refers to Main's dictionary, so BlockS(false, key) reads stored entries
            // from it.
            Profiles = Main.Profiles;

            bool profile_exists = false;

            if (Profiles.Count > 0)
            {
                foreach (KeyValuePair<int, ProfileData> profile in Profiles)
                {
                    if (profile.Value.ProfileNumber != Main.profile_id)
                    {
                        // Stored profiles are written by key from their ProfileData and keep their
                        // saved timestamp.
                        save += BlockS(false, profile.Key);
                    }
                    else
                    {
                        profile_exists = true;
                        // The live profile is written once, from Main's fields, stamped with the
                        // current time.
                        save += BlockS(true, -1);
                    }
                }
                if (!profile_exists)
                {
                    save += BlockS(true, -1);
                }
            }
            else
            {
                save += BlockS(true, -1);
            }

            // The path is rebuilt here rather than taken from FilePath, which returns null until
            // the file exists.
            string executable = Assembly.GetExecutingAssembly().GetModules()[0].FullyQualifiedName;
            FileInfo file = new FileInfo(executable);
            string directory = file.Directory.FullName;
            string new_directory = string.Format("{0}\\Settings", directory);

            // CreateDirectory does nothing if the folder already exists, so the first save can
            // create it.
            Directory.CreateDirectory(new_directory);

            string path = string.Format("{0}\\Settings\\Users.txt", directory);

            // The whole text is encrypted in one go and replaces the previous file.
            EncryptFile(save, path);
        }

        /// <summary>
        /// Deletes the profile whose ProfileNumber equals block. Every other profile is written to
        /// the file from its stored data. The dictionary is then rebuilt without that profile, with
        /// keys renumbered from 0, so Load, Save and BlockS can keep indexing by position.
        /// </summary>
        public void Remove(int block)
        {
            string save = "";

            // Profiles and Main.Profiles now name the same dictionary, so the removal below acts
            // on Main's collection too.
            Profiles = Main.Profiles;

            int p_c = 0;

            // Reads keys 0 to Count-1 directly, relying on the positional keys that Load and this
            // method produce.
            for (int i = 0; i < Profiles.Count; i++)
            {
                if (Profiles[i].ProfileNumber != block)
                {
                    // Unlike Save, even the live profile is written here from its stored
                    // ProfileData, not from Main's fields.
                    save += BlockS(false, i);
                }
                else
                {
                    // p_c remembers the key of the profile being removed.
                    p_c = i;
                }
            }

            string executable = Assembly.GetExecutingAssembly().GetModules()[0].FullyQualifiedName;
            FileInfo file = new FileInfo(executable);
            string directory = file.Directory.FullName;
            string new_directory = string.Format("{0}\\Settings", directory);

            Directory.CreateDirectory(new_directory);

            string path = string.Format("{0}\\Settings\\Users.txt", directory);

            EncryptFile(save, path);

            //begin update dictionary
            Dictionary<int, ProfileData> renumbered = new Dictionary<int, ProfileData>(Profiles.Count - 1);

            // With keys 0, 1 and 2 and key 1 removed, 0 and 2 remain, and the loop copies them to
            // 0 and 1 in enumeration order.
            Profiles.Remove(p_c);
            p_c = 0;
            foreach (KeyValuePair<int, ProfileData> kvp in Profiles)
            {
                renumbered[p_c] = kvp.Value;
                p_c++;
            }

            Main.Profiles.Clear();
            // Main is given the renumbered dictionary as its profile list.
            Main.Profiles = renumbered;
        }

        /// <summary>
        /// Builds one profile block: from Main's live values when local is true (p is then
        /// ignored), otherwise from Profiles[p]. Tag order and separators here are exactly what
        /// Load expects. Both branches produce the same layout: ids, dts, gss, nme, ups, an
        /// optional bfo, the crd tags, then end.
        /// </summary>
        private string BlockS(bool local, int p)
        {
            string save = "";

            if (local)
            {
                //current enj state
                save += "<ids>" + Main.profile_id.ToString() + "</ids>";

                //current time
                DateTime dt = DateTime.Now;
                // Each of the six fields is two digits from its format string, joined by '.', in
                // the month, day, year, hour, minute, second order that Load splits.
                save += "<dts>";
                save += dt.ToString("MM") + ".";
                save += dt.ToString("dd") + ".";
                save += dt.ToString("yy") + ".";
                save += dt.ToString("HH") + ".";
                save += dt.ToString("mm") + ".";
                save += dt.ToString("ss");
                save += "</dts>";


                save += "<gss>";
                // Joined with commas and no trailing separator; {1,0,3} becomes "1,0,3".
                int[] gs = Main.GameSettings;

                for (int j = 0; j < gs.Length; j++)
                {
                    save += gs[j].ToString();
                    if (j < gs.Length - 1)
                    {
                        save += ",";
                    }
                }
                save += "</gss>";


                //current username
                save += "<nme>";
                // Written as is. Load ends the name at its first '<'.
                save += Main.UserName;
                save += "</nme>";


                //current profile settings
                save += "<ups>";
                // Same comma format as the game settings above.
                int[] ups = Main.UserProfile;
                for (int j = 0; j < ups.Length; j++)
                {
                    save += ups[j].ToString();
                    if (j < ups.Length - 1)
                    {
                        save += ",";
                    }
                }
                save += "</ups>";


                // The bfo block is left out when the queue is empty, and Load then leaves the
                // profile's Queue untouched.
                if (Main.Queue.Count != 0)
                {
                    int queue_count = 0;
                    save += "<bfo>";
                    foreach (KeyValuePair<int, DuelChoices> kvp in Main.Queue)
                    {
                        save += "<b";
                        // Entry numbers are padded to two digits: 3 becomes "b03" and 12 becomes
                        // "b12". Load reads exactly two characters for the number, so only 00 to
                        // 99 round-trip.
                        if (queue_count < 10)
                        {
                            save += "0" + queue_count.ToString();
                        }
                        else
                        {
                            save += queue_count.ToString();
                        }
                        save += ">";

                        //ids
                        save += "<eid>" + kvp.Value.User_idS + "</eid>";

                        //settings
                        save += "<sts>";
                        // The invariant culture keeps '.' as the decimal mark, so a skill such as
                        // 0.5 stays a single comma-separated field.
                        save += kvp.Value.skill.ToString(CultureInfo.InvariantCulture) + ",";
                        save += kvp.Value.wager_type.ToString() + ",";
                        save += kvp.Value.wager_amount.ToString() + ",";
                        save += kvp.Value.spool[0].ToString() + "." + kvp.Value.spool[1].ToString();
                        save += "</sts>";

                        BattleCard t_card = new BattleCard();

                        // Exactly five enemy cards are written, so e_cards must hold keys 0 to 4.
                        for (int t = 0; t < 5; t++)
                        {
                            t_card = kvp.Value.e_cards[t];

                            save += "<bce>";
                            save += t_card.CardFace.ToString() + ",";
                            // Arrows are concatenated without separators, one character each.
                            for (int ti = 0; ti < 8; ti++)
                            {
                                save += t_card.Arrows[ti].ToString();
                            }
                            save += ",";
                            // XP values are joined by '.', and the groups by ','. Load splits on
                            // ',' first and then on '.'.
                            save += t_card.PowerXP.ToString() + ".";
                            save += t_card.PhysXP.ToString() + ".";
                            save += t_card.MagXP.ToString() + ",";

                            save += t_card.PowerXP_p.ToString() + ".";
                            save += t_card.PhysXP_p.ToString() + ".";
                            save += t_card.MagXP_p.ToString() + ",";

                            save += t_card.Ownership.ToString() + ",";
                            save += t_card.BattleDeck.ToString() + ",";
                            save += t_card.DeckNumber.ToString() + ",";
                            save += t_card.GridPlace.ToString();

                            save += "</bce>";
                        }

                        // The player's own cards are written only when present, and then exactly
                        // five, with keys 0 to 4.
                        if (kvp.Value.y_cards.Count > 0)
                        {
                            for (int j = 0; j < 5; j++)
                            {
                                t_card = kvp.Value.y_cards[j];

                                save += "<bcu>";

                                save += t_card.CardFace.ToString() + ",";
                                // Main_DeckNumber goes second, which shifts every later field by
                                // one compared with bce.
                                save += t_card.Main_DeckNumber.ToString() + ",";

                                for (int ti = 0; ti < 8; ti++)
                                {
                                    save += t_card.Arrows[ti].ToString();
                                }

                                save += ",";
                                save += t_card.PowerXP.ToString() + ".";
                                save += t_card.PhysXP.ToString() + ".";
                                save += t_card.MagXP.ToString() + ",";

                                save += t_card.PowerXP_p.ToString() + ".";
                                save += t_card.PhysXP_p.ToString() + ".";
                                save += t_card.MagXP_p.ToString() + ",";

                                save += t_card.Ownership.ToString() + ",";
                                save += t_card.BattleDeck.ToString() + ",";
                                save += t_card.DeckNumber.ToString() + ",";
                                save += t_card.GridPlace.ToString();

                                save += "</bcu>";
                            }
                        }

                        bool first_brick = false;
                        for (int j = 0; j < 6; j++)
                        {
                            // Only rows with a value other than -1 in column 0 and a positive
                            // count in column 1 are kept. The bks tag appears only if at least one
                            // row qualifies.
                            if ((kvp.Value.bricks[j, 0] != -1) && (kvp.Value.bricks[j, 1] > 0))
                            {
                                if (!first_brick)
                                {
                                    save += "<bks>";
                                    first_brick = true;
                                }
                                else
                                {
                                    save += ",";
                                }
                                save += kvp.Value.bricks[j, 0].ToString() + ".";
                                save += kvp.Value.bricks[j, 1].ToString() + "";
                            }
                        }
                        if (first_brick)
                        {
                            save += "</bks>";
                        }

                        bool firstz = false;
                        for (int j = 0; j < 16; j++)
                        {
                            // Cells hold strings such as "e_3". The first letter maps g, e and y
                            // to owners 0, 1 and 2, and only the single character at index 2 is
                            // saved, so "e_3" in cell 5 becomes "5.1.3".
                            if (kvp.Value.grid_objects[j] != null)
                            {
                                if (!firstz)
                                {
                                    save += "<gos>";
                                    firstz = true;
                                }
                                else
                                {
                                    save += ",";
                                }
                                save += j.ToString() + ".";
                                switch (kvp.Value.grid_objects[j].Substring(0, 1))
                                {
                                    case "g":
                                        save += "0";
                                        break;
                                    case "e":
                                        save += "1";
                                        break;
                                    case "y":
                                        save += "2";
                                        break;
                                }
                                save += "." + kvp.Value.grid_objects[j].Substring(2, 1);
                            }
                        }
                        if (firstz)
                        {
                            save += "</gos>";
                        }


                        //log here
                        if (kvp.Value.Log.Count > 0)
                        {
                            save += "<log>";
                            // Games are numbered from 00 in the same two-digit style. Load ignores
                            // the number and keeps file order.
                            for (int j = 0; j < kvp.Value.Log.Count; j++)
                            {
                                save += "<g";
                                if (j < 10)
                                {
                                    save += "0" + j.ToString();
                                }
                                else
                                {
                                    save += j.ToString();
                                }
                                save += ">";
                                // These four calls produce the entry tags that Load's log reader
                                // dispatches on by first letter.
                                save += kvp.Value.Log[j].X_BaseStats();
                                save += kvp.Value.Log[j].X_Attack();
                                save += kvp.Value.Log[j].X_Combo();
                                save += kvp.Value.Log[j].X_Flip();
                                save += "</g";
                                if (j < 10)
                                {
                                    save += "0" + j.ToString();
                                }
                                else
                                {
                                    save += j.ToString();
                                }
                                save += ">";
                            }
                            save += "</log>";
                        }

                        // The closing number must equal the opening one, because Load commits the
                        // entry only when the two match.
                        save += "</b";
                        if (queue_count < 10)
                        {
                            save += "0" + queue_count.ToString();
                        }
                        else
                        {
                            save += queue_count.ToString();
                        }
                        save += ">";
                        queue_count++;
                    }
                    save += "</bfo>";
                }

                CardData e_card;
                // Owned cards are read by key, 0 to Count-1.
                for (int j = 0; j < Main.UserCards.Count; j++)
                {
                    e_card = Main.UserCards[j];
                    save += "<crd>";

                    save += e_card.CardFace.ToString() + ",";
                    // Stats[1] is stored directly, while the other stat slots are rebuilt from XP
                    // when loading.
                    save += e_card.Stats[1].ToString() + ",";
                    for (int te = 0; te < 8; te++)
                    {
                        save += e_card.Arrows[te].ToString();
                    }
                    save += "," + e_card.PowerXP.ToString() + ",";
                    save += e_card.PhysXP.ToString() + ",";
                    save += e_card.MagXP.ToString();

                    save += "</crd>";
                }

                // The end tag repeats profile_id, so Load's jump over the closing tag uses the
                // same digit count as ids.
                save += "<end>" + Main.profile_id.ToString() + "</end>";
            }
            else
            {
                //current enj state
                save += "<ids>" + Profiles[p].ProfileNumber.ToString() + "</ids>";

                // Stored profiles keep the timestamp read at load time instead of the current
                // time.
                string[] c_dt = Profiles[p].DateTime;
                //current time
                save += "<dts>";
                // Written back as the six stored text parts, so any padding they had is kept.
                save += c_dt[0] + "." + c_dt[1] + "." + c_dt[2] + "." + c_dt[3] + "." + c_dt[4] + "." + c_dt[5];
                save += "</dts>";

                save += "<gss>";
                int[] gs = Profiles[p].GameSettings;

                for (int j = 0; j < gs.Length; j++)
                {
                    save += gs[j].ToString();
                    if (j < gs.Length - 1)
                    {
                        save += ",";
                    }
                }
                save += "</gss>";


                //current username
                save += "<nme>";
                save += Profiles[p].Username;
                save += "</nme>";


                //current profile settings
                save += "<ups>";
                int[] ups = Profiles[p].UserProfile;
                for (int j = 0; j < ups.Length; j++)
                {
                    save += ups[j].ToString();
                    if (j < ups.Length - 1)
                    {
                        save += ",";
                    }
                }
                save += "</ups>";



                // From here the layout repeats the live branch field for field, only reading from
                // Profiles[p]. A change to one branch must be matched in the other and in Load.
                if (Profiles[p].Queue.Count != 0)
                {
                    int queue_count = 0;
                    save += "<bfo>";
                    foreach (KeyValuePair<int, DuelChoices> kvp in Profiles[p].Queue)
                    {
                        save += "<b";
                        if (queue_count < 10)
                        {
                            save += "0" + queue_count.ToString();
                        }
                        else
                        {
                            save += queue_count.ToString();
                        }
                        save += ">";

                        //ids
                        save += "<eid>" + kvp.Value.User_idS + "</eid>";

                        //settings
                        save += "<sts>";
                        save += kvp.Value.skill.ToString(CultureInfo.InvariantCulture) + ",";
                        save += kvp.Value.wager_type.ToString() + ",";
                        save += kvp.Value.wager_amount.ToString() + ",";
                        save += kvp.Value.spool[0].ToString() + "." + kvp.Value.spool[1].ToString();
                        save += "</sts>";

                        BattleCard t_card = new BattleCard();

                        for (int t = 0; t < 5; t++)
                        {
                            // As in the live branch, the stored entry must hold enemy cards with
                            // keys 0 to 4.
                            t_card = kvp.Value.e_cards[t];

                            save += "<bce>";
                            save += t_card.CardFace.ToString() + ",";
                            for (int ti = 0; ti < 8; ti++)
                            {
                                save += t_card.Arrows[ti].ToString();
                            }
                            save += ",";
                            save += t_card.PowerXP.ToString() + ".";
                            save += t_card.PhysXP.ToString() + ".";
                            save += t_card.MagXP.ToString() + ",";

                            save += t_card.PowerXP_p.ToString() + ".";
                            save += t_card.PhysXP_p.ToString() + ".";
                            save += t_card.MagXP_p.ToString() + ",";

                            save += t_card.Ownership.ToString() + ",";
                            save += t_card.BattleDeck.ToString() + ",";
                            save += t_card.DeckNumber.ToString() + ",";
                            save += t_card.GridPlace.ToString();

                            save += "</bce>";
                        }

                        if (kvp.Value.y_cards.Count > 0)
                        {
                            for (int j = 0; j < 5; j++)
                            {
                                t_card = kvp.Value.y_cards[j];

                                save += "<bcu>";

                                save += t_card.CardFace.ToString() + ",";
                                save += t_card.Main_DeckNumber.ToString() + ",";

                                for (int ti = 0; ti < 8; ti++)
                                {
                                    save += t_card.Arrows[ti].ToString();
                                }

                                save += ",";
                                save += t_card.PowerXP.ToString() + ".";
                                save += t_card.PhysXP.ToString() + ".";
                                save += t_card.MagXP.ToString() + ",";

                                save += t_card.PowerXP_p.ToString() + ".";
                                save += t_card.PhysXP_p.ToString() + ".";
                                save += t_card.MagXP_p.ToString() + ",";

                                save += t_card.Ownership.ToString() + ",";
                                save += t_card.BattleDeck.ToString() + ",";
                                save += t_card.DeckNumber.ToString() + ",";
                                save += t_card.GridPlace.ToString();

                                save += "</bcu>";
                            }
                        }

                        bool first_brick = false;
                        for (int j = 0; j < 6; j++)
                        {
                            if ((kvp.Value.bricks[j, 0] != -1) && (kvp.Value.bricks[j, 1] > 0))
                            {
                                if (!first_brick)
                                {
                                    save += "<bks>";
                                    first_brick = true;
                                }
                                else
                                {
                                    save += ",";
                                }
                                save += kvp.Value.bricks[j, 0].ToString() + ".";
                                save += kvp.Value.bricks[j, 1].ToString() + "";
                            }
                        }
                        if (first_brick)
                        {
                            save += "</bks>";
                        }

                        bool firstz = false;
                        for (int j = 0; j < 16; j++)
                        {
                            if (kvp.Value.grid_objects[j] != null)
                            {
                                if (!firstz)
                                {
                                    save += "<gos>";
                                    firstz = true;
                                }
                                else
                                {
                                    save += ",";
                                }
                                save += j.ToString() + ".";
                                switch (kvp.Value.grid_objects[j].Substring(0, 1))
                                {
                                    case "g":
                                        save += "0";
                                        break;
                                    case "e":
                                        save += "1";
                                        break;
                                    case "y":
                                        save += "2";
                                        break;
                                }
                                save += "." + kvp.Value.grid_objects[j].Substring(2, 1);
                            }
                        }
                        if (firstz)
                        {
                            save += "</gos>";
                        }


                        //log here
                        if (kvp.Value.Log.Count > 0)
                        {
                            save += "<log>";
                            for (int j = 0; j < kvp.Value.Log.Count; j++)
                            {
                                save += "<g";
                                if (j < 10)
                                {
                                    save += "0" + j.ToString();
                                }
                                else
                                {
                                    save += j.ToString();
                                }
                                save += ">";
                                save += kvp.Value.Log[j].X_BaseStats();
                                save += kvp.Value.Log[j].X_Attack();
                                save += kvp.Value.Log[j].X_Combo();
                                save += kvp.Value.Log[j].X_Flip();
                                save += "</g";
                                if (j < 10)
                                {
                                    save += "0" + j.ToString();
                                }
                                else
                                {
                                    save += j.ToString();
                                }
                                save += ">";
                            }
                            save += "</log>";
                        }

                        save += "</b";
                        if (queue_count < 10)
                        {
                            save += "0" + queue_count.ToString();
                        }
                        else
                        {
                            save += queue_count.ToString();
                        }
                        save += ">";
                        queue_count++;
                    }
                    save += "</bfo>";
                }
                CardData e_card;
                // The stored profile's owned cards, in key order 0 to Count-1.
                for (int j = 0; j < Profiles[p].UserCards.Count; j++)
                {
                    e_card = Profiles[p].UserCards[j];
                    save += "<crd>";

                    save += e_card.CardFace.ToString() + ",";
                    save += e_card.Stats[1].ToString() + ",";
                    for (int te = 0; te < 8; te++)
                    {
                        save += e_card.Arrows[te].ToString();
                    }
                    save += "," + e_card.PowerXP.ToString() + ",";
                    save += e_card.PhysXP.ToString() + ",";
                    save += e_card.MagXP.ToString();

                    save += "</crd>";
                }

                // The end number is the stored ProfileNumber, matching the ids tag at the top of
                // this block.
                save += "<end>" + Profiles[p].ProfileNumber.ToString() + "</end>";
            }

            return save;
        }
    }
}
