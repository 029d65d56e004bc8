/*
 * Drives a PIC programmer over a WBus link for one Target definition. Connect checks the
 * programmer type, Identify reads the device ID and picks the Target, and Write, Read, Verify and
 * Erase move a HexImage to or from the chip one region at a time. Each region pass calls
 * SetRegion, which marks the device pointer unknown. The first GotoAddress after that sends the
 * start command for the algorithm and region; later calls step forward with single increments or
 * jump with an absolute address command. Progress is kept in opTask, opPerc and opAddress for
 * another caller to poll through the getters, and Stop sets a flag that Read, Verify and the
 * block-write path of Write check at each address.
 */
using System;
using System.Collections;

namespace BumbleBee
{
    public class BusTarget
    {
        /// <summary>
        /// Link to the programmer; commands go out through SendExpect, and replies are read back
        /// with Get.
        /// </summary>
        private WBus bus;
        /// <summary>
        /// Part definition. It is null after the one-argument constructor until Identify assigns
        /// it, and Write, Read, Verify and ReadPreserveds throw while it is null.
        /// </summary>
        private Target target;
        /// <summary>
        /// Region code chosen by SetRegion; StartProgramming uses it to pick the start command and
        /// the region base.
        /// </summary>
        private int region;
        /// <summary>
        /// Word address the device pointer is believed to be at; -1 means unknown, which forces
        /// GotoAddress to restart programming.
        /// </summary>
        private int address;

        /// <summary>
        /// ID assembled by the last GetID from the DEVID region words; GetDeviceID and
        /// GetDeviceRevision mask it.
        /// </summary>
        private int deviceCode;
        /// <summary>
        /// Code from the first auto-identification pass, saved before the second pass overwrites
        /// deviceCode.
        /// </summary>
        private int deviceCode16;

        /// <summary>
        /// Image word address last handled by Write, Read or Verify, reported by GetAddress; when a
        /// region is relocated this is the unrelocated address.
        /// </summary>
        private int opAddress;
        /// <summary>
        /// Progress in tenths of a percent, 0 to 1000: 250 means a quarter of the counted words are
        /// done.
        /// </summary>
        private int opPerc;
        private string opTask = "Starting...";
        /// <summary>
        /// Set by Stop; Read and Verify return at their next address once it is set, while Write
        /// checks it only in the block-write path.
        /// </summary>
        private bool opStop;

        public BusTarget(WBus bus)
            : this(bus, null)
        {
        }

        /// <summary>
        /// Target may be null here and is then set by Identify. address starts at 0 rather than -1,
        /// so a region should be selected with SetRegion before any address call; that makes the
        /// first GotoAddress send the start command.
        /// </summary>
        public BusTarget(WBus bus, Target target)
        {
            this.bus = bus;
            this.target = target;
            this.address = 0;
        }

        /// <summary>
        /// The programmer type is checked only after bus.Connect returns. Names are compared
        /// trimmed and upper-cased, and any type other than the four listed raises an exception.
        /// </summary>
        public void Connect()
        {
            opTask = "Connecting...";
            bus.Connect();
            string devicename = bus.programmingDeviceType.Trim().ToUpper();
            if (!devicename.Equals("WISP") && !devicename.Equals("WISP628") && !devicename.Equals("WISP648") && !devicename.Equals("WLDR"))
                throw new Exception("Programming device " + bus.programmingDeviceType.Trim() + " not supported...");
        }

        /// <summary>
        /// disconnect from the bus, returning control to the target
        /// </summary>
        public void Close()
        {
            bus.Close();
        }

        /// <summary>
        /// Sends the start command for the current algorithm and region, then sets address to the
        /// region's rbase, from which GotoAddress counts. The command is looked up in if chains
        /// keyed on the algorithm, with one string per region; a combination they do not cover
        /// leaves cmd null and ends in an exception.
        /// </summary>
        public void StartProgramming()
        {
            int alg = target.GetAlgorithm();
            address = target.GetRegion(region).rstart;

            string cmd = null;
            if (alg == Target.ALG_12bit)
            {
                if (region == Target.REG_CODE)
                    cmd = "000cx";
                if (region == Target.REG_CONFIG)
                    cmd = "000dx";
                if (region == Target.REG_USERID)
                    cmd = "000fx";
                if (region == Target.REG_DEVID)
                    cmd = "000fx";
                if (region == Target.REG_DATA)
                    cmd = "000fx";
            }
            else if (alg == Target.ALG_14_12bit)
            {
                if (region == Target.REG_CODE)
                    cmd = "001cx";
                if (region == Target.REG_CONFIG)
                    cmd = "001dx";
                if (region == Target.REG_USERID)
                    cmd = "001fx";
                if (region == Target.REG_DEVID)
                    cmd = "001fx";
                if (region == Target.REG_DATA)
                    cmd = "001fx";
            }
            if (alg == Target.ALG_14_14bit)
            {
                if (region == Target.REG_CODE)
                    cmd = "002cx";
                if (region == Target.REG_CONFIG)
                    cmd = "002dx";
                if (region == Target.REG_USERID)
                    cmd = "002fx";
                if (region == Target.REG_DEVID)
                    cmd = "002fx";
                if (region == Target.REG_DATA)
                    cmd = "001fx";
            }
            else if (alg == Target.ALG_14_16bit)
            {
                if (region == Target.REG_CODE)
                    cmd = "004cx";
                if (region == Target.REG_CONFIG)
                    cmd = "004dx";
                if (region == Target.REG_USERID)
                    cmd = "004fx";
                if (region == Target.REG_DEVID)
                    cmd = "004fx";
                if (region == Target.REG_DATA)
                    cmd = "004fx";
            }
            else if (alg == Target.ALG_16bit)
            {
                if (region == Target.REG_CODE)
                    cmd = "007cx";
                if (region == Target.REG_CONFIG)
                    cmd = "007dx";
                if (region == Target.REG_USERID)
                    cmd = "007fx";
                if (region == Target.REG_DEVID)
                    cmd = "007fx";
                if (region == Target.REG_DATA)
                    cmd = "007fx";
            }
            else if (alg == Target.ALG_18bit)
            {
                if (region == Target.REG_CODE)
                    cmd = "008cx";
                if (region == Target.REG_CONFIG)
                    cmd = "008dx";
                if (region == Target.REG_USERID)
                    cmd = "008fx";
                if (region == Target.REG_DEVID)
                    cmd = "008fx";
                if (region == Target.REG_DATA)
                    cmd = "008fx";
            }
            else if (alg == Target.ALG_HCS410)
            {
                if (region == Target.REG_CODE)
                    cmd = "00bcx";
                if (region == Target.REG_CONFIG)
                    cmd = "00bdx";
                if (region == Target.REG_USERID)
                    cmd = "00bfx";
                if (region == Target.REG_DEVID)
                    cmd = "00bfx";
                if (region == Target.REG_DATA)
                    cmd = "00bfx";
            }
            else if (alg == Target.ALG_HCS360)
            {
                if (region == Target.REG_CODE)
                    cmd = "00acx";
                if (region == Target.REG_CONFIG)
                    cmd = "00adx";
                if (region == Target.REG_USERID)
                    cmd = "00afx";
                if (region == Target.REG_DEVID)
                    cmd = "00afx";
                if (region == Target.REG_DATA)
                    cmd = "00afx";
            }
            else if (alg == Target.ALG_HCS362)
            {
                if (region == Target.REG_CODE)
                    cmd = "00ccx";
                if (region == Target.REG_CONFIG)
                    cmd = "00cdx";
                if (region == Target.REG_USERID)
                    cmd = "00cfx";
                if (region == Target.REG_DEVID)
                    cmd = "00cfx";
                if (region == Target.REG_DATA)
                    cmd = "00cfx";
            }
            else if (alg == Target.ALG_16bit_core)
            {
                // For this algorithm the user ID region uses the same command as code.
                if (region == Target.REG_CODE)
                    cmd = "003cx";
                if (region == Target.REG_CONFIG)
                    cmd = "003dx";
                if (region == Target.REG_USERID)
                    cmd = "003cx";
                if (region == Target.REG_DEVID)
                    cmd = "003fx";
                if (region == Target.REG_DATA)
                    cmd = "003fx";
            }
            else if (alg == Target.ALG_16bit_core2)
            {
                if (region == Target.REG_CODE)
                    cmd = "003cx";
                // Only the config command differs from the other core variant; the other regions
                // use the same strings.
                if (region == Target.REG_CONFIG)
                    cmd = "009dx";
                if (region == Target.REG_USERID)
                    cmd = "003cx";
                if (region == Target.REG_DEVID)
                    cmd = "003fx";
                if (region == Target.REG_DATA)
                    cmd = "003fx";
            }

            // The message names only the algorithm, even when the region is the part that had no
            // command.
            if (cmd == null)
                throw new Exception("Unknown algorithm or region: " + Target.algNames[target.GetAlgorithm()]);

            // address becomes rbase only after SendExpect returns, so a failing send leaves the
            // rstart value set above.
            bus.SendExpect(cmd);
            address = target.GetRegion(region).rbase;
        }

        /// <summary>
        /// select a region on PIC to work on
        /// </summary>
        /// <param name="reg">region code of the target</param>
        /// <returns></returns>
        public void SetRegion(int reg)
        {
            region = reg;
            // Because address is -1, the next GotoAddress calls StartProgramming, so every region
            // pass begins with its start command.
            address = -1;
        }

        /// <summary>
        /// go to a relative address in the selected region
        /// </summary>
        /// <param name="addr">word relative to the current region</param> 
        public void GotoAddress(int addr)
        {
            // The device pointer only moves forward. An unknown position or a lower target address
            // therefore restarts programming at rbase, and stepping continues from there.
            if (address == -1 || addr < address)
                StartProgramming();

            String devname = bus.programmingDeviceType.ToUpper().Trim();
            // Absolute jumps with 'm' are used for 16-bit parts in every case, for a WISP648 when
            // the jump exceeds 4 words, and for a WISP628 with version above 1.02 under the same
            // condition; everything else steps with 'i'. Example: at 10, going to 13 on a WISP648
            // sends three 'i', while going to 20 sends one 'm' with 20 formatted to six digits.
            if (target.isbits == Target.ISBITS_16 || (devname.Equals("WISP628") && Common.GetDouble(bus.programmingDeviceVersion) > 1.02 && (addr - address) > 4) || (devname.Equals("WISP648") && (addr - address) > 4))
            {
                // An equal address sends nothing, since the pointer is already there.
                if (addr != address)
                {
                    bus.SendExpect(Common.DecToHex(addr, 6) + "m"); // send m cmd with the address
                    address = addr;
                }
            }
            else
            {
                // Cost grows with distance: moving from 0 to 100 on a WISP with a non-16-bit
                // target sends 100 'i' commands, each acknowledged separately.
                while (addr > address) // send the i cmd until reach the exact addr
                {
                    bus.SendExpect("i");
                    address++;
                }
            }
        }

        /// <summary>
        /// Writes one word at addr as four digits followed by 'w'. The tracked address is not
        /// changed, so the next GotoAddress steps from addr.
        /// </summary>
        public void Put(int addr, int data)
        {
            GotoAddress(addr);
            bus.SendExpect(Common.DecToHex(data, 4) + "w");
        }

        /// <summary>
        /// Positions the device, sends 'r' and parses the reply of 2 * addressBytes characters as
        /// hex; with addressBytes 2, four characters are read, e.g. "3FFF" gives 16383.
        /// </summary>
        public int Get(int addr)
        {
            GotoAddress(addr);
            bus.SendExpect("r");
            if (target.isbits == Target.ISBITS_16)
                address++; // because we read double data length
            return Int32.Parse(bus.Get(2 * target.addressBytes), System.Globalization.NumberStyles.HexNumber);
        }

        public void Run()
        {
            bus.SendExpect("0000g");
        }

        /// <summary>
        /// Uploads the image words that fall in the given regions. Each region is written with one
        /// of three schemes: whole-cluster strings for 16-bit code and user ID, per-word Put calls
        /// grouped by writeBlock, or cluster strings for code when writeCluster exceeds 1. Missing
        /// words inside a group that is sent are filled with a default value.
        /// </summary>
        public void Write(HexImage image, int[] regions)
        {
            if (target == null)
                throw new Exception("Target not identified...");
            opPerc = 0;
            opTask = "Uploading...";

            int totalOps = 0;
            // Word indices, sorted and distinct, derived from the image's byte keys.
            ArrayList addresses = image.addresses(target.addressBytes);

            // totalOps counts each image word once per listed region that contains it; it only
            // scales progress.
            for (int i = 0; i < addresses.Count; i++)
            {
                int addr = (int)addresses[i];
                for (int j = 0; j < regions.Length; j++)
                    if (target.inRegion(regions[j], addr))
                        totalOps++;
            }

            // Also keeps the per-mille divisions below from dividing by zero.
            if (totalOps == 0)
                throw new Exception("No data to upload...");

            int writtenOps = 0;

            for (int r = 0; r < regions.Length; r++)
            {
                // Resets address to -1, so the first write of each region sends that region's
                // start command.
                SetRegion(regions[r]);
                bool relocated = target.GetRegion(region).relocated;
                bool masked = target.GetRegion(region).masked;
                // block write method for 18f devices
                if (target.isbits == Target.ISBITS_16 && (region == Target.REG_CODE || region == Target.REG_USERID))
                {
                    // Hex of every word since the last cluster boundary; words missing from the
                    // image contribute 0xff.
                    String bytesSend = "";
                    int toProgram = 0;
                    ArrayList ranges = target.GetRegion(region).RangeContent();
                    for (int j = 0; j < ranges.Count; j++)
                    {
                        int addr = (int)ranges[j];
                        // A stop leaves the method here with opTask still "Uploading...".
                        if (opStop) return;
                        int data = image.GetW(addr, target.addressBytes, 0xff);
                        if (masked)
                            data = target.ranges[region].ApplyMask(addr, data);
                        // Each word becomes 2 * addressBytes digits, so a cluster of 8 two-byte
                        // words gives 32 digits.
                        bytesSend = bytesSend + Common.DecToHex(data, 2 * target.addressBytes);

                        // Only words present in the image count toward progress and toProgram;
                        // default fill alone never triggers a write.
                        if (image.HasW( addr, target.addressBytes))
                        {
                            toProgram++;
                            opAddress = addr;
                            writtenOps++;
                            opPerc = writtenOps * 1000 / totalOps;
                        }

                        // addr is the last word of a cluster. Example with writeCluster 8: at addr
                        // 7, words 0 to 7 go out in one string after GotoAddress(0). A cluster
                        // with no image words is skipped and its string is discarded.
                        if ((addr + 1) % target.writeCluster == 0)
                        {
                            if (toProgram > 0)
                            {
                                GotoAddress(addr - target.writeCluster + 1);
                                bus.SendExpect(bytesSend + "w");

                                // The next address is equal to the final write address plus one.
                                address = addr + 1;
                            }

                            toProgram = 0;
                            bytesSend = "";
                        }
                    }

                    continue; // next region, the code or user ID region is done
                }
                int cluster = target.writeCluster;
                // Only code is written in clusters; all other regions go one word at a time.
                if (region != Target.REG_CODE)
                    cluster = 1;
                // Per-word path, taken by code when writeCluster is 1 and by every non-code
                // region.
                if (cluster == 1)
                {
                    // Speed up write cycle for code (write to program memory in blocks)
                    int wb = target.writeBlock;
                    // For code this branch is reached only when writeCluster is 1; the whole
                    // block of wb words is written once its last relocated address ends a block.
                    if (region != Target.REG_CODE)
                        wb = 1;
                    // Counts image words since the last flushed block and stays above zero until a
                    // block boundary is reached.
                    int toProgram = 0;
                    ArrayList ranges = target.GetRegion(region).RangeContent();
                    for (int j = 0; j < ranges.Count; j++)
                    {
                        int addr = (int)ranges[j];
                        // rel_addr is the device address used for the block test; image lookups
                        // keep using addr.
                        int rel_addr = addr;
                        if (relocated)
                            rel_addr = target.ranges[region].RelocatedAddress(addr);
                        if (image.HasW( addr, target.addressBytes))
                        {
                            toProgram++;
                            opAddress = addr;
                            writtenOps++;
                            opPerc = writtenOps * 1000 / totalOps;
                        }

                        if (toProgram > 0)
                        {
                            // Flush when rel_addr ends a block. With wb 4, reaching address 3
                            // writes words 0 to 3 through Put, filling gaps with 0x3fff; with wb 1
                            // each present word is written on its own.
                            if ((rel_addr + 1) % wb == 0)
                            {
                                toProgram = 0;
                                // Walks the image addresses of the block in ascending order,
                                // relocating each one for Put and masking by the image address.
                                for (int k = addr + 1 - wb; k < addr + 1; k++)
                                {
                                    int rel_k = k;
                                    if (relocated)
                                        rel_k = target.ranges[region].RelocatedAddress(k);
                                    int data = image.GetW( k, target.addressBytes, 0x3fff);
                                    if (masked)
                                        data = target.ranges[region].ApplyMask(k, data);
                                    Put( rel_k, data);
                                }
                            }
                        }
                    }
                }
                else
                {
                    // Code with writeCluster above 1: words are concatenated at four digits each,
                    // with 0x3fff for missing ones, and sent as one string per cluster.
                    string mydata = "";
                    int toProgram = 0;

                    ArrayList ranges = target.GetRegion(region).RangeContent();
                    for (int j = 0; j < ranges.Count; j++)
                    {
                        int addr = (int)ranges[j];
                        int rel_addr = addr;
                        if (relocated)
                            rel_addr = target.ranges[region].RelocatedAddress(addr);
                        mydata = mydata + Common.DecToHex(image.GetW( addr, target.addressBytes, 0x3fff), 4);
                        if (image.HasW( addr, target.addressBytes))
                        {
                            opAddress = addr;
                            writtenOps++;
                            opPerc = writtenOps * 1000 / totalOps;
                            toProgram++;
                        }

                        // The boundary test uses the relocated address: with cluster 4 and
                        // rel_addr 7, GotoAddress(4) precedes the write of four words.
                        if ((rel_addr + 1) % cluster == 0)
                        {
                            if (toProgram > 0)
                            {
                                GotoAddress(rel_addr - cluster + 1);
                                bus.SendExpect(mydata + "w");
                                // The device is left past the cluster, at its final address plus one.
                                address = rel_addr + 1;
                            }

                            toProgram = 0;
                            mydata = "";
                        }
                    }
                }
            }
            // Reached only when no stop occurred in the block-write path; marks completion for
            // pollers.
            opPerc = 1000;
            opTask = "Ready";
        }

        /// <summary>
        /// Reads every address of the given regions into a new image keyed by the unrelocated
        /// address. Progress counts words against the summed rsize of the regions. Returns null if
        /// Stop was requested, discarding what had been read.
        /// </summary>
        public HexImage Read(int[] regions)
        {
            if (target == null)
                throw new Exception("Target not identified...");
            opPerc = 0;
            opTask = "Downloading...";

            HexImage image = new HexImage();

            int totalBytes = 0;
            for (int i = 0; i < regions.Length; i++)
                totalBytes += target.GetRegion(regions[i]).rsize;
            int readBytes = 0;

            for (int r = 0; r < regions.Length; r++)
            {
                SetRegion(regions[r]);

                bool relocated = target.GetRegion(region).relocated;
                bool masked = target.GetRegion(region).masked;
                ArrayList ranges = target.GetRegion(region).RangeContent();
                for (int i = 0; i < ranges.Count; i++)
                {
                    int addr = (int)ranges[i];

                    opAddress = addr;
                    readBytes++;
                    opPerc = readBytes * 1000 / totalBytes;

                    // The check comes after progress is updated, so opAddress shows the address
                    // that was not read.
                    if (opStop)
                        return null;
                    int raddr = addr;
                    if (relocated)
                        raddr = target.ranges[region].RelocatedAddress(addr);
                    // The device is read at the relocated address, while masking and storage use
                    // addr.
                    int data = Get(raddr);
                    if (masked)
                        data = target.ranges[region].ApplyMask(addr, data);
                    // Stored as addressBytes bytes, low byte first, starting at addr *
                    // addressBytes.
                    image.SetW( addr, target.addressBytes, data);
                }
            }
            opPerc = 1000;
            opTask = "Ready";
            return image;
        }

        /// <summary>
        /// Reads the listed word addresses from the device, visiting them in the order of the
        /// progRegions ranges. Each result slot starts at -1 and stays so if its address lies in
        /// none of those ranges; an address listed twice is read once for each slot. No relocation
        /// or mask is applied.
        /// </summary>
        public int[] ReadPreserveds(int[] addresses)
        {
            if (target == null)
                throw new Exception("Target not identified...");
            int[] adr = new int[addresses.Length];
            int i;
            for (i = 0; i < adr.Length; i++)
                adr[i] = -1;

            // extract base address of the main addresses region
            int[] regions = Target.progRegions;

            // go for every addresses of every region
            for (int r = 0; r < regions.Length; r++)
            {
                // Each region pass restarts programming for that region on its first Get.
                SetRegion(regions[r]);
                ArrayList ranges = target.GetRegion(region).RangeContent();
                for (int j = 0; j < ranges.Count; j++)
                {
                    int addr = (int)ranges[j];
                    // for every preserved addresses compare to the value
                    for (i = 0; i < addresses.Length; i++)
                    {
                        if (addresses[i] == addr)
                        {
                            adr[i] = Get(addr);
                        }
                    }
                }
            }
            return adr;
        }

        /// <summary>
        /// Checks the device against the image for the given regions and throws at the first
        /// mismatch. Progress is counted as in Write. For each region, every image word inside it
        /// is read (relocated if needed), masked, narrowed and compared; on Stop the method returns
        /// early without reporting a result.
        /// </summary>
        public void Verify(HexImage image, int[] regions)
        {
            if (target == null)
                throw new Exception("Target not identified...");
            opPerc = 0;
            opTask = "Verifying...";

            int totalOps = 0;
            ArrayList addresses = image.addresses(target.addressBytes);
            for (int i = 0; i < addresses.Count; i++)
            {
                int addr = (int)addresses[i];
                for (int j = 0; j < regions.Length; j++)
                    if (target.inRegion(regions[j], addr))
                        totalOps++;
            }

            if (totalOps == 0)
                throw new Exception("No data to verify...");

            int readOps = 0;

            // go for every regions from the list
            for (int r = 0; r < regions.Length; r++)
            {
                SetRegion(regions[r]);
                bool relocated = target.GetRegion(region).relocated;
                bool masked = target.GetRegion(region).masked;

                // go for every addresses of the image
                for (int i = 0; i < addresses.Count; i++)
                {
                    int addr = (int)addresses[i];
                    // check if the address from the image is within the region
                    if (target.inRegion(region, addr))
                    {
                        opAddress = addr;
                        readOps++;
                        opPerc = readOps * 1000 / totalOps;

                        if (opStop)
                            return;

                        int taddr = addr;
                        if (relocated)
                            taddr = target.ranges[region].RelocatedAddress(addr);
                        int tdata = Get(taddr); // from the programming device
                        // GetW returns 0 if any byte of the word is missing from the image, so a
                        // partly filled word compares as 0.
                        int imdata = image.GetW( addr, target.addressBytes); // from the file	

                        if (masked)
                        {
                            tdata = target.ranges[region].ApplyMask(addr, tdata);
                            imdata = target.ranges[region].ApplyMask(addr, imdata);
                        }

                        // Code regions compare up to the core's width: 0x0FFF for 12-bit cores,
                        // 0x3FFF for 14-bit cores and 0xFFFF otherwise. Other regions compare the
                        // low byte only, so 0x1FF on the chip matches 0xFF in the image.
                        if (Target.regionInRegions(Target.codeRegions, region))
                        {
                            // when code/program region : only compare over the number of bit of the device (12 mostly)
                            int maxdata = 0xffff;
                            if (target.isbits == Target.ISBITS_12)
                                maxdata = 0x0fff;
                            else if (target.isbits == Target.ISBITS_14)
                                maxdata = 0x3fff;

                            tdata = tdata & maxdata;
                            imdata = imdata & maxdata;
                        }
                        else
                        {
                            // compare only the first 8 bits
                            tdata = tdata & 0xff;
                            imdata = imdata & 0xff;
                        }

                        // if data in the chip differ from the one in the memory register => verification error
                        if (tdata != imdata)
                            throw new Exception("Verify error at address 0x" + Common.DecToHex(addr, 6) +
                                ". Value in image is 0x" + Common.DecToHex(imdata, 2 * target.addressBytes) +
                                " and value in target is 0x" + Common.DecToHex(tdata, 2 * target.addressBytes) + ".");
                    }
                }
            }
            opPerc = 1000;
            opTask = "Ready";
        }

        /// <summary>
        /// Erase the whole device except registers or calibration memory.
        /// </summary>
        public void Erase()
        {
            // Sends one command per algorithm and leaves region and address unchanged; an
            // algorithm not listed throws.
            int alg = target.GetAlgorithm();
            if (alg == Target.ALG_12bit)
                bus.SendExpect("000ex");
            else if (alg == Target.ALG_14_12bit)
                bus.SendExpect("001ex");
            else if (alg == Target.ALG_14_14bit)
                bus.SendExpect("002ex");
            else if (alg == Target.ALG_14_16bit)
                bus.SendExpect("004ex");
            else if (alg == Target.ALG_16bit)
                bus.SendExpect("007ex");
            else if (alg == Target.ALG_18bit)
                bus.SendExpect("008ex");
            else if (alg == Target.ALG_HCS410)
                bus.SendExpect("00bex");
            else if (alg == Target.ALG_HCS362)
                bus.SendExpect("00cex");
            else if (alg == Target.ALG_HCS360)
                bus.SendExpect("00aex");
            else if (alg == Target.ALG_16bit_core)
                bus.SendExpect("003ex");
            else if (alg == Target.ALG_16bit_core2)
                bus.SendExpect("009ex");
            else
                throw new Exception("Unknown algorithm");
        }

        public void Stop()
        {
            // Only sets the flag; a running Read or Verify sees it at its next address.
            opStop = true;
        }

        /// <summary>
        /// Reads the device ID using the current target's layout. Each try walks the DEVID
        /// addresses and folds the values as id = id * factor + value, so with factor 256 the reads
        /// 0x12 then 0x34 give 0x1234. A read of 255 counts as a misread and repeats the whole
        /// walk, up to 10 tries; after the tenth, the last value is kept.
        /// </summary>
        public void GetID()
        {
            SetRegion(Target.REG_DEVID);

            // The order of this list decides which word ends up most significant in id.
            ArrayList ranges = target.ranges[Target.REG_DEVID].RangeContent(true);

            int trial = 0;
            int id = 0;
            bool notok = true;
            // Runs at most 10 passes and stops early after a pass with no 255.
            while (trial++ < 10 && notok != false)
            {
                id = 0;

                notok = false;

                for (int j = 0; j < ranges.Count; j++)
                {
                    int addr = (int)ranges[j];
                    int c = Get(addr);
                    id = id * target.factor + c;

                    // Check if misread... try again!
                    if (c == 255)
                        notok = true;
                }
            }
            deviceCode = id;
        }

        /// <summary>
        /// Sets target either from the ID read off the chip or from Settings.selectedTarget. In
        /// auto mode the ID is first read with the 16c84 layout and looked up; if no part matches,
        /// it is read again with the 18f452 layout and looked up with the other lookup flag. In
        /// forced mode the named part is used, and when Settings.verifySetTarget is on and the part
        /// has a nonzero id, the masked code must equal that id.
        /// </summary>
        public void Identify()
        {
            opTask = "Identify target...";
            string selectedTarget = Settings.selectedTarget;
            if (selectedTarget == null)
            { // AUTO identify
                // This definition is loaded so that GetID has addresses and a factor to work with
                // before the real part is known.
                target = Target.GetPicByName("16c84");
                GetID();
                target = Target.GetPicByCode(deviceCode, false);

                // PIC18 devices connected to the WISP648 module return a code of 0x0fff, 
                // which is the same as the 16f84. This causes the wrong hex file to be loaded.
                // This is fixed by checking for a 16F84 first and then moving onto the PIC18
                // devices only if the initial ID returned the unknown code.

                if (target == null)
                { //second trial
                    deviceCode16 = deviceCode;
                    target = Target.GetPicByName("18f452");
                    GetID();

                    target = Target.GetPicByCode(deviceCode, true);
                }

                if (target == null)
                    throw new Exception("Target device not identified(Device code: " + Common.DecToHex(deviceCode, 4) + ((deviceCode == 0xffff || deviceCode == 0x0000 || deviceCode == 0x0100 || deviceCode == 0xff00) ? "; probably connection or power failure" : "") + ")");
            }
            else
            {
                // target forced by config
                target = Target.GetPicByName(selectedTarget);
                if (target == null)
                    throw new Exception("Target type not found... " + selectedTarget);

                // A forced target still reads the ID, so GetDeviceCode reflects the connected
                // chip.
                GetID();

                // check the target : device ID mask for the selected part return a value (not 0000 or FFFF => chip under vcc)
                // and if the signature returned by the hardware differ from the one in the Part definition file.
                if (Settings.verifySetTarget && target.id != 0 && (deviceCode & target.idmask) != target.id)
                {
                    throw new Exception("Connected target device does not match selected target.\n" +
                        "Returned ID code: 0x" + Common.DecToHex(deviceCode, 4));
                }
            }
        }

        /// <summary>
        /// Per-mille progress, 0 to 1000, for polling during long operations.
        /// </summary>
        public int GetPercentage()
        {
            return opPerc;
        }

        public int GetRegion()
        {
            return region;
        }

        /// <summary>
        /// The image address last processed, not the device pointer held in address.
        /// </summary>
        public int GetAddress()
        {
            return opAddress;
        }

        public string GetTask()
        {
            return opTask;
        }

        /// <summary>
        /// Return the device id read (masked and unmasked)
        /// </summary>
        /// <returns></returns>
        public int GetDeviceCode()
        {
            return deviceCode;
        }

        /// <summary>
        /// Return the device type/family
        /// </summary>
        /// <returns></returns>
        public int GetDeviceID()
        {
            // Throws while no target is set, since idmask is read from it.
            return deviceCode & target.idmask;
        }

        /// <summary>
        /// Return the device revision
        /// </summary>
        /// <returns></returns>
        public int GetDeviceRevision()
        {
            // Same masking as GetDeviceID but with revmask; bits outside it are dropped.
            return deviceCode & target.revmask;
        }

        /// <summary>
        /// Return target
        /// </summary>
        /// <returns></returns>
        public Target GetTarget()
        {
            return target;
        }
    }
}
