/*
 * Holds transfer settings: a destination account, output and input folders, boxes to transfer, and
 * whether to delete transferred cards.
 */
using System;
using System.Collections.Generic;

namespace BrateFen.Transfer
{
    public class TransferOptions
    {
        public bool TransferToAccount { get; set; }
        public Guid DestinationAccount { get; set; }
        public string FolderOut;
        public bool DeleteTransferredCards { get; set; }
        public List<String> BoxesToTransfer;
        public string FolderIn;
    }
}
