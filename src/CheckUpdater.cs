/*
 * Declares an empty class with no members; nothing here runs.
 */
using System.Windows.Forms;

namespace privavik
{
    class CheckUpdater
    {
        
    }
}
