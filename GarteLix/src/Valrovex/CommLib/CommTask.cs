/*
 * Bundles a task's id, resource Guid, genre and details in public fields.
 */
using System;

namespace Valrovex.CommLib
{
    public class CommTask
    {
        public int _dbId;
        public Guid resID;
        public string Genre;
        public string Details;

        public CommTask()
        {

        }
  }
}
