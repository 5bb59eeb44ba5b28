/*
 * Translates the visible text of the running Unity scene between languages using a table of string
 * rows written in code. gettranslation finds the row whose English or French text equals a given
 * string. It returns that row's text in the language held by newlang, falling back to English for
 * the other language columns when they are empty. init walks every loaded ChatBubble, Text and
 * TMP_Text, rewrites their strings from oldlang to newlang, and then stores newlang as the new
 * oldlang. Callers therefore set newlang before calling init, and a switch only works while
 * oldlang matches the language actually on screen.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using SimpleFileBrowser;
using LivelyChatBubbles;
using TMPro;
using UnityEngine.Networking;


/// <summary>
/// Carries a few Inspector-assigned fields plus the static translation state and helpers; every
/// method shown is static, so translation needs no instance of this component.
/// </summary>
public class asilanguage : MonoBehaviour
{
    public RawImage helpbutton;
    public Text[] allInputField;
    public Texture m_Texturefr;
    public Texture m_Textureen;
    /// <summary>
    /// Language the on-screen texts are currently written in, used by init as the column to search.
    /// It starts as "en", so the first init treats the scene's texts as English.
    /// </summary>
    public static string oldlang = "en";
    /// <summary>
    /// Target language read by gettranslation when it picks the output column. An id other than the
    /// ten column names leaves strings as they are.
    /// </summary>
    public static string newlang = "en";

    /// <summary>
    /// One translatable string, with one field per language id handled in gettranslation. Fields
    /// left out of an initializer stay null, which for cn to jp triggers the English fallback. The
    /// lookup matches on text and never reads _i, so repeated numbers such as 18 and 116 change
    /// nothing. Two rows with the same en or fr text would matter, since the first one wins.
    /// </summary>
    public struct langitem
    {
        public int _i;
        public string fr;
        public string en;
        public string cn;
        public string sp;
        public string cl;
        public string cr;
        public string pt;
        public string it;
        public string ru;
        public string jp;
    }

    // Modifiable !!!
    public static asilanguage.langitem[] langitems = new asilanguage.langitem[]
    {
        new asilanguage.langitem { _i=1,fr="Course (mm)",en="Storke (mm)"},
        new asilanguage.langitem { _i=2,fr="Propriétés",en="properties"},
        new asilanguage.langitem { _i=3,fr="Diamètre piston (mm)",en="Piston diameter (mm)"},
        new asilanguage.langitem { _i=4,fr="Diamètre tige (mm)",en="Rod diameter (mm)"},
        new asilanguage.langitem { _i=5,fr="Vérin double effet",en="Double acting cylinder"},
        new asilanguage.langitem { _i=6,fr="Vérin simple effet rentrée par ressort",en="Single acting cylinder spring return"},
        new asilanguage.langitem { _i=7,fr="Vérin simple effet sortie par ressort",en="Single acting cylinder spring exit"},
        new asilanguage.langitem { _i=8,fr="Cacher infos.",en="Hide infos"},
        new asilanguage.langitem { _i=9,fr="Charge (N)",en="Load (N)"},
        new asilanguage.langitem { _i=10,fr="Débit (l/min)",en="Flow (l/min)"},
        new asilanguage.langitem { _i=11,fr="Pression maximum ([PU])",en="Max pressure ([PU])"},
        new asilanguage.langitem { _i=12,fr="Position initiale (%)",en="Initial position (%)"},
        new asilanguage.langitem { _i=13,fr="Référence",en="Reference"},
        new asilanguage.langitem { _i=14,fr="Désignation",en="Designation"},
        new asilanguage.langitem { _i=15,fr="Fournisseur",en="Supplier"},
        new asilanguage.langitem { _i=16,fr="Propriétés physiques",en="Physical properties"},
        new asilanguage.langitem { _i=17,fr="Propriétés fonctionnelles",en="Functional properties"},
        new asilanguage.langitem { _i=18,fr="Propriétés doccumentaires",en="Documentary properties"},
        new asilanguage.langitem { _i=18,fr="Symbole capteur mini",en="Sensor mini symbol"},
        new asilanguage.langitem { _i=19,fr="Symbole capteur maxi",en="Sensor maxi symbol"},
        new asilanguage.langitem { _i=20,fr="Symbole position tige",en="Rod position symbol"},
        new asilanguage.langitem { _i=21,fr="Proportionnel",en="Proportionnal"},
        new asilanguage.langitem { _i=22,fr="Annuler",en="Cancel"},
        new asilanguage.langitem { _i=23,fr="Valider",en="Validate"},
        new asilanguage.langitem { _i=24,fr="Symbole A1",en="Symbol A1"},        
        new asilanguage.langitem { _i=25,fr="Symbole A2",en="Symbol A2"},        
        new asilanguage.langitem { _i=26,fr="Symbole B1",en="Symbol B1"},        
        new asilanguage.langitem { _i=27,fr="Symbole B2",en="Symbol B2"},   

        // buttons
        new asilanguage.langitem { _i=28,fr="OUVRIR",en="LOAD"},   
        new asilanguage.langitem { _i=29,fr="ENREGISTR.",en="SAVE"},   
        new asilanguage.langitem { _i=30,fr="ENREG. SOUS",en="SAVE AS"},   
        new asilanguage.langitem { _i=31,fr="NOUVEAU",en="NEW"},   
        new asilanguage.langitem { _i=32,fr="SIMULER",en="RUN"},   
        new asilanguage.langitem { _i=33,fr="SUPPRIMER",en="DELETE"},   
        new asilanguage.langitem { _i=34,fr="ROTATION",en="ROTATE"},   
        new asilanguage.langitem { _i=35,fr="MIR. VERT.",en="FLIP VERT."},   
        new asilanguage.langitem { _i=36,fr="MIR. HOR.",en="FLIP HOR."},   
        new asilanguage.langitem { _i=37,fr="COPIER",en="COPY"},   
        new asilanguage.langitem { _i=38,fr="COLLER",en="PASTE"},
        new asilanguage.langitem { _i=39,fr="AJOUT OBJ.",en="ADD OBJECT"},   

        // dialogs
        new asilanguage.langitem { _i=40,fr="Le projet en cours a été modifié. Voulez-vous l'enregistrer ?",en="Current project has been modified. Do you want to save it?"},   
        new asilanguage.langitem { _i=41,fr="OUI",en="YES"},   
        new asilanguage.langitem { _i=42,fr="non",en="no"},   
        new asilanguage.langitem { _i=43,fr="OK",en="OK"},
        new asilanguage.langitem { _i=44,fr="Le fichier",en="File"},
        new asilanguage.langitem { _i=45,fr="existe déjà. Voulez-vous l'écraser ?",en="already exists. Overwrite?"},
        

        // import 
        new asilanguage.langitem { _i=46,fr="Importer",en="Import"},   
        new asilanguage.langitem { _i=47,fr="Importer des fichiers ou des répertoires Automsim",en="Import Automsim files or folders"},   
        
        // login
        new asilanguage.langitem { _i=48,fr="Identifiant",en="Enter id..."},   
        new asilanguage.langitem { _i=49,fr="Mot de passe",en="Enter password..."},   
        new asilanguage.langitem { _i=50,fr="S'identifier",en="Login"},   
        new asilanguage.langitem { _i=51,fr="Mémoriser ces informations",en="remember me"},   
        new asilanguage.langitem { _i=52,fr="Mauvais identifiant ou mot de passe, veuillez réessayer",en="Bad id or password, please retry"},
        
        new asilanguage.langitem { _i=53,fr="Impossible de lire le contenu du répertoire",en="Can't get directory content"},
        new asilanguage.langitem { _i=54,fr="Impossible de lire le contenu de la bibliothèque",en="Can't get library content"},
        
        new asilanguage.langitem { _i=55,fr="Nouveau",en="New"},
        new asilanguage.langitem { _i=56,fr="EDIT. LIENS",en="EDIT LINKS"},
        new asilanguage.langitem { _i=57,fr="Pression ([PU])",en="Pressure ([PU])"},
        new asilanguage.langitem { _i=58,fr=">LIB",en=">LIB"},
        new asilanguage.langitem { _i=59,fr="<LIB pour ouvrir la bibliothèque de composants",en="<LIB to open the components library"},
        new asilanguage.langitem { _i=60,fr="Aide",en="Help"},
        new asilanguage.langitem { _i=61,fr="ANNULER",en="UNDO"},
        new asilanguage.langitem { _i=62,fr="<LIB",en="<LIB"},
        new asilanguage.langitem { _i=63,fr=">PROP",en=">PROP"},
        new asilanguage.langitem { _i=64,fr="Vous pouvez glisser déposer les composants",en="You can drag and drop components"},
        new asilanguage.langitem { _i=65,fr="J'ai lu",en="Got it"},
        new asilanguage.langitem { _i=66,fr="Ajouter",en="Add"},

        new asilanguage.langitem { _i=67,fr="PROP>",en="PROP>"},
        new asilanguage.langitem { _i=68,fr="LIB>",en="LIB>"},
        
        new asilanguage.langitem { _i=69,fr="Créer un nouveau projet ou en ouvrir un",en="Create a new project or open one"},
        new asilanguage.langitem { _i=70,fr="Lancer la simulation",en="Launch the simulation"},
        new asilanguage.langitem { _i=71,fr="CENTR. VUE",en="CENTER VIEW"},
        
        new asilanguage.langitem { _i=72,fr="Débit",en="Flow"},
        new asilanguage.langitem { _i=73,fr="GRAPH",en="GRAPH"},
        new asilanguage.langitem { _i=74,fr="MONITOR.",en="MONITOR"},
        new asilanguage.langitem { _i=75,fr="Position de la tige",en="Rod position"},
        new asilanguage.langitem { _i=76,fr="Echelle",en="Scale"},

        new asilanguage.langitem { _i=77,fr="Nombre de contacts",en="Number of contacts"},
        new asilanguage.langitem { _i=78,fr="Durée (s)",en="Delay (s)"},
        new asilanguage.langitem { _i=79,fr="Etat initial",en="Initial state"},
        new asilanguage.langitem { _i=80,fr="Resistance (mPa/(l/min)^2)",en="Resistance (mPa/(l/min)^2)"},
        new asilanguage.langitem { _i=81,fr="Pression maximale ([PU])",en="Maximum pressure ([PU])"},
        new asilanguage.langitem { _i=82,fr="Pression en sortie ([PU])",en="Pressure at exit ([PU])"},
        new asilanguage.langitem { _i=83,fr="<RETOUR",en="<BACK"},
        new asilanguage.langitem { _i=84,fr="Symbole",en="Symbol"},
        new asilanguage.langitem { _i=85,fr="Symbole#2",en="Symbol#2"},
        new asilanguage.langitem { _i=86,fr="Compteur",en="Counter"},
        new asilanguage.langitem { _i=87,fr="Couleur",en="Color"},
        new asilanguage.langitem { _i=88,fr="Pourcentage d'ouverture",en="Percentage of opening"},
        new asilanguage.langitem { _i=89,fr="Pression de réglage ([PU])",en="Pressure of adjustment ([PU])"},
        new asilanguage.langitem { _i=90,fr="Tension",en="Voltage"},
        new asilanguage.langitem { _i=91,fr="Intensité",en="Intensity"},
        new asilanguage.langitem { _i=92,fr="Pression",en="Pressure"},
        new asilanguage.langitem { _i=93,fr="Remplisage",en="Filling"},
        new asilanguage.langitem { _i=94,fr="Vitesse",en="Speed"},
        new asilanguage.langitem { _i=95,en="Threshold (V)",fr="Seuil (V)"},
        new asilanguage.langitem { _i=96,en="Mini threshold (V)",fr="Seuil mini (V)"},

        new asilanguage.langitem { _i=97,en="Can't rename, cloud.rename error",fr="Erreur au changement de nom dans cloude.rename"},
        new asilanguage.langitem { _i=98,en="Can't rename, renerr error ",fr="Erreur au changement de nom dans renerr. Code "},
        new asilanguage.langitem { _i=99,en="Error in cloud.load",fr="Erreur dans cloud.load"},
        new asilanguage.langitem { _i=100,en="Error in OnLoadError ",fr="Erreur dans OnLoadError. Code "},
        new asilanguage.langitem { _i=101,en="Error in getdirectory, can't read files directories",fr="Erreur dans getdirectory, impossible de lire le répertoire des fichiers"},
        new asilanguage.langitem { _i=102,en="Can't get directories content. OnGetDirectoryError, error ",fr="Impossible de lire le contenu des répertoires, code d'erreur "},
        new asilanguage.langitem { _i=103,en="Do you really want to delete ",fr="Voulez-vous vraiment effacer "},
        new asilanguage.langitem { _i=104,en="Can't delete, ondelerror error ",fr="Effacement impossible, onndelerror erreur "},
        new asilanguage.langitem { _i=105,en="Can't delete, deletedlgresult error",fr="Effacement impossible, erreur deletedlgresult"},
        new asilanguage.langitem { _i=106,en="Do you really want to delete this directory and any files it contains? ",fr="Voulez-vous vraiment effacer ce répertoire et tous les éventuels fichiers qu'il contient ?"},
        new asilanguage.langitem { _i=107,en="This filename is already used",fr="Ce nom des fichier est déjà utilisé"},
        new asilanguage.langitem { _i=108,en="This directory name is already used",fr="Ce nom de répertoire est déjà utilisé"},
        new asilanguage.langitem { _i=109,en="Refresh",fr="Rafraîchir"},
        new asilanguage.langitem { _i=110,en="Save a file to the cloud",fr="Enregistrer un fichier dans le cloud"},
        new asilanguage.langitem { _i=111,en="Open a file from the cloud",fr="Ouvrir un fichier depuis le cloud"},
        new asilanguage.langitem { _i=112,en="Save",fr="Enregister"},
        new asilanguage.langitem { _i=113,en="Directories",fr="Répertoires"},
        new asilanguage.langitem { _i=114,en="Files",fr="Fichiers"},
        new asilanguage.langitem { _i=115,en="Rename",fr="Renommer"},
        new asilanguage.langitem { _i=116,en="Enter the file name to be saved...",fr="Entrer le nom du fichier à enregistrer..."},
        new asilanguage.langitem { _i=116,en="Error while saving. Code ",fr="Erreur pendant l'enregistrement. Code "},
        new asilanguage.langitem { _i=117,en="Error while saving in OnSaveError. Code ",fr="Erreur pendant l'enregistrement dans OnSaveError. Code "},
        new asilanguage.langitem { _i=118,en="Error while saving in onsave",fr="Erreur pendant l'enregistrement dans onsave"},
        new asilanguage.langitem { _i=119,en="Can't move, droperr error ",fr="Déplacement impossible. Erreur dans droper "},
        new asilanguage.langitem { _i=120,en="Can't move, Update error",fr="Déplacement impossible. Erreur dans Update "},
        new asilanguage.langitem { _i=121,en="Color for True",fr="Couleur pour Vrai"},
        new asilanguage.langitem { _i=122,en="Color for False",fr="Couleur pour Faux"},
        new asilanguage.langitem { _i=123,en="Symbol for common",fr="Symbole pour le commun"},
        new asilanguage.langitem { _i=124,en="Delay (ms)",fr="Durée (ms)"},
        new asilanguage.langitem { _i=125,en="Maximum value",fr="Valeur maximale"},
        new asilanguage.langitem { _i=126,en="Supply (V)",fr="Alimentation (V)"},
        new asilanguage.langitem { _i=127,en="Adjustable",fr="Ajustable"},
        new asilanguage.langitem { _i=128,en="Number of inputs",fr="Nombre d'entrées"},
        new asilanguage.langitem { _i=129,en="Primary voltage (V)",fr="Tension primaire (V)"},
        new asilanguage.langitem { _i=130,en="Secondary voltage (V)",fr="Tension secondaire (V)"},
        new asilanguage.langitem { _i=131,en="DC output voltage (V)",fr="Tension sortie redressée (V)"},
        new asilanguage.langitem { _i=132,en="Drive input voltage min (V)",fr="Tension min entrée de pilotage"},
        new asilanguage.langitem { _i=133,en="Drive input voltage max (V)",fr="Tension max entrée de pilotage"},
        new asilanguage.langitem { _i=134,en="Drive pourcentage for min drive voltage (%)",fr="Pourcentage de pilotage pour la tension de pilotage min (%)"},
        new asilanguage.langitem { _i=135,en="Drive pourcentage for max drive voltage (%)",fr="Pourcentage de pilotage pour la tension de pilotage max (%)"},
        new asilanguage.langitem { _i=136,en="Error in OnGetDirectorySamplesSuccess, can't read files directories",fr="Erreur dans OnGetDirectorySamplesSuccess, impossible de lire le répertoire des fichiers"},
        new asilanguage.langitem { _i=137,en="(read only)",fr="(lecture seule)"},
        
    };

    /// <summary>
    /// A pair of strings o and n; the byebyes table built from it starts with no entries.
    /// </summary>
    public struct byebye
    {
        public string o, n;
    }
    public static asilanguage.byebye[] byebyes = new asilanguage.byebye[]
    {
    };

    /// <summary>
    /// Number of selectable languages, kept in step with the two indexes getlanguageidstr maps:
    /// looping 0 to getlanguagenum()-1 yields "fr" and "en".
    /// </summary>
    public static int getlanguagenum()
    {
        return 2;
    }
    /// <summary>
    /// Maps a language index to its id string. Any other index, including 2, returns null, so a
    /// caller passing that on as newlang would leave every text untranslated.
    /// </summary>
    public static string getlanguageidstr(int num)
    {
        switch (num)
        {
            case 0: return "fr";
            case 1: return "en";
        }
        return null;
    }
    /// <summary>
    /// Returns s unchanged.
    /// </summary>
    public static string byebyemb(string s)
    {
        return s;
    }
    /// <summary>
    /// Translates s from the oldl column into the newlang column. oldl must be "en" or "fr",
    /// because no other value can match a row; in that case s comes back unchanged and a warning is
    /// logged.
    /// </summary>
    public static string gettranslation(string s, string oldl = "en")
    {
        string ou = s;
        // Null or empty input returns "" instead of null, so init turns a null bubble name or
        // message into an empty string.
        if (s == null || s.Length == 0)
            return "";
        int i = 0;
        // Linear scan over the table, so the cost grows with the row count for every string
        // translated. The first matching row wins because the loop breaks, which also leaves i
        // below langitems.Length.
        for (; i < langitems.Length; i++)
        {
            // Exact, case-sensitive comparison against the whole string. For example, s = "Cancel"
            // with oldl "en" matches the row numbered 22. "cancel", or "Cancel" with a trailing
            // space, would not match.
            if (oldl == "en" && langitems[i].en == s || oldl == "fr" && langitems[i].fr == s)
            {
                // Continuing the example: newlang "fr" yields "Annuler", and newlang "en" yields
                // "Cancel" again. newlang "it" finds the it column null and falls back to
                // "Cancel".
                switch (newlang)
                {
                    case "fr": ou = langitems[i].fr; break;
                    case "en": ou = langitems[i].en; break;
                    // For the eight ids beyond fr and en, a null or empty column falls back to the
                    // English text, never to the oldl text. A French source translated to "cn"
                    // therefore comes out in English while that column is empty.
                    case "cn": ou = langitems[i].cn; if( ou == null || ou.Length == 0 ) ou = langitems[i].en; break;
                    case "sp": ou = langitems[i].sp; if (ou == null || ou.Length == 0) ou = langitems[i].en; break;
                    case "cl": ou = langitems[i].cl; if (ou == null || ou.Length == 0) ou = langitems[i].en; break;
                    case "cr": ou = langitems[i].cr; if (ou == null || ou.Length == 0) ou = langitems[i].en; break;
                    case "pt": ou = langitems[i].pt; if (ou == null || ou.Length == 0) ou = langitems[i].en; break;
                    case "it": ou = langitems[i].it; if (ou == null || ou.Length == 0) ou = langitems[i].en; break;
                    case "ru": ou = langitems[i].ru; if (ou == null || ou.Length == 0) ou = langitems[i].en; break;
                    case "jp": ou = langitems[i].jp; if (ou == null || ou.Length == 0) ou = langitems[i].en; break;

                    // An unrecognised newlang keeps ou equal to s, so the text stays in its
                    // current language without any warning.
                    default: break;
                }
                break;
            }
        }
        // i reaches langitems.Length only when no row matched. The warning then fires and s is
        // returned unchanged, which happens for user-entered text, numbers, or any label not
        // present in the table.
        if (i == langitems.Length)
            Debug.LogWarning(s + " can't be found in translations");
        return ou;
    }

    public static void init()
    {
        // FindObjectsOfTypeAll also returns inactive objects, so bubbles on hidden panels are
        // translated along with the visible ones.
        LivelyChatBubbles.ChatBubble[] bubs = Resources.FindObjectsOfTypeAll<ChatBubble>();
        for (int j = 0; j < bubs.Length; j++)
        {
            for (int i = 0; i < langitems.Length; i++)
            {
                bubs[j].NameValue = gettranslation(bubs[j].NameValue, oldlang);
                bubs[j].MessageValue = gettranslation(bubs[j].MessageValue, oldlang);
            }
        }
        // The same pass runs over legacy UI Text components. Each text not found in the table logs
        // a warning and keeps its content.
        Text[] allTxt = Resources.FindObjectsOfTypeAll<Text>();
        for (int j = 0; j < allTxt.Length; j++)
        {
            allTxt[j].text = gettranslation(allTxt[j].text, oldlang);
        }
        // TMP_Text is the common base of TextMeshPro's UI and world-space text, so both kinds are
        // covered by this loop.
        TMP_Text[] allTMP_t = Resources.FindObjectsOfTypeAll<TMP_Text>();
        for (int j = 0; j < allTMP_t.Length; j++)
        {
            allTMP_t[j].text = gettranslation(allTMP_t[j].text, oldlang);
        }

        // oldlang is updated only after every object has been rewritten, so the next init searches
        // the column now on screen. Without this step, a later switch would keep searching the old
        // column, fail to match the texts, and leave them unchanged.
        oldlang = newlang;
    }

}
