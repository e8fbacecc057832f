using System;
using System.Linq;

namespace DYMO.CrossPlatform.Common.Helpers.ProgressHelper
{
    /// <summary>
    /// Splits one progress (0-100) into parts that run side by side. Each part reports its own
    /// 0-100, and the whole reports the average of the parts.
    /// </summary>
    public class ParallelProgressManager
    {
        #region nested types

        private class ProgressPart : IProgress<int>
        {
            private readonly ParallelProgressManager _manager;
            private readonly int _index;

            public ProgressPart(ParallelProgressManager manager, int index)
            {
                _manager = manager;
                _index = index;
            }

            public void Report(int value)
            {
                _manager.Report(_index, value);
            }
        }

        #endregion

        #region fields

        private readonly IProgress<int> _progress;
        private readonly int[] _parts;

        #endregion

        public ParallelProgressManager(IProgress<int> progress, int partCount)
        {
            _progress = progress;
            _parts = new int[partCount];
        }

        /// <summary>
        /// The progress of part index, from 0 to the part count less one.
        /// </summary>
        public IProgress<int> GetProgressPart(int index)
        {
            return new ProgressPart(this, index);
        }

        private void Report(int index, int value)
        {
            int total;
            lock (_parts)
            {
                _parts[index] = value;
                total = (int)_parts.Average();
            }
            _progress.Report(total);
        }
    }
}
