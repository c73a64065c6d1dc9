/*
 * Answers Visual Studio's OLE command status queries for the 3DS menus and holds an empty execute
 * handler. QueryStatus reads and writes only the first entry of prgCmds. Commands in the middle
 * group are marked supported but disabled when the tree is null or has no nodes, and are enabled
 * otherwise. The first group leaves cmdf untouched, and every other ID is supported and enabled.
 */
using System;
using System.Windows.Forms;

using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Shell;
using Microsoft.VisualStudio.OLE.Interop;

using QuavaNex.VisualStudio.CATWSDialog;

namespace QuavaNex.VisualStudio.CATWSViewBase
{
    /// <summary>
    /// Classe qui gère les commandes reçues par les menus 3DS
    /// </summary>
    public static class CatCommandController
    {
        /// <summary>
        /// Méthode qui exécute les commandes des menus 3DS
        /// </summary>
        /// <returns></returns>
        public static int Exec()
        {
            // Exec performs no work and reports 0 to its caller.
            return 0;
        }

        /// <summary>
        /// Méthode qui retourne l'état des commandes des menus 3DS
        /// </summary>
        /// <returns></returns>
        public static int QueryStatus(TreeView tree, uint cCmds, OLECMD[] prgCmds)
        {
            // cCmds is never read, so only prgCmds[0] gets a status even when several commands are
            // passed.
            if(prgCmds == null) throw new ArgumentNullException("prgCmds");

            switch (prgCmds[0].cmdID)
            {
                // For these IDs cmdf is not written, so it keeps whatever value the caller placed
                // there.
                case 259:
                case 260:
                case 261:
                case 262:
                case 263:
                case 265:
                case 272:
                    break;

                case 276:
                case 277:
                case 278:
                case 279:
                case 281:
                case 292:
                case 293:
                case 294:
                case 295:
                case 296:

                    // Example: a tree with zero nodes yields SUPPORTED only, so the command shows
                    // greyed out. One node or more adds ENABLED.
                    if (tree == null || tree.Nodes.Count == 0)
                    {
                        prgCmds[0].cmdf = (uint)(OLECMDF.OLECMDF_SUPPORTED);
                    }
                    else
                    {
                        prgCmds[0].cmdf = (uint)(OLECMDF.OLECMDF_SUPPORTED | OLECMDF.OLECMDF_ENABLED);
                    }
                    break;

                // These listed IDs fall through to default, so they behave exactly like any
                // unlisted ID.
                case 256:
                case 258:
                case 264:
                case 266:
                case 268:
                case 269:
                case 270:
                case 271:
                case 273:
                case 275:
                case 280:
                case 282:
                case 284:
                case 285:
                case 286:
                case 287:
                case 288:
                case 289:
                case 290:
                case 291:
                default:
                    prgCmds[0].cmdf = (uint)(OLECMDF.OLECMDF_SUPPORTED | OLECMDF.OLECMDF_ENABLED);
                    break;
            }
            // Reached only with a non-null array; 0 is S_OK in COM terms.
            return 0;
        }
    }
}
