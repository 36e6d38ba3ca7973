/*
 * Exercises the Helpers routines on an ObservableCollection<object> of Receive_block items: lookup
 * by id with its index, the lowest unused id, moving an item past its neighbour and removal by
 * position.
 */
using System.Collections.ObjectModel;
using Xunit;

namespace InterconnectMapper.Tests
{
    public class HelpersTests
    {
        /// <summary>
        /// Ids are set through _Id and read back through Id, as the removal test shows.
        /// </summary>
        private static ObservableCollection<object> Blocks(params int[] ids)
        {
            ObservableCollection<object> blocks = new ObservableCollection<object>();
            foreach (int id in ids) blocks.Add(new Receive_block { _Id = id });
            return blocks;
        }

        [Fact]
        public void FindsABlockByIdAndTheNextFreeId()
        {
            ObservableCollection<object> blocks = Blocks(1, 2, 4);

            int index;
            Receive_block found = Helpers.GetElementWithCertainId(blocks, 4, out index);
            Assert.Same(blocks[2], found);
            Assert.Equal(2, index);
            Assert.Null(Helpers.GetElementWithCertainId(blocks, 3, out index));
            Assert.Equal(-1, index);
            // Ids 1, 2 and 4 are taken, so the lowest free id is 3.
            Assert.Equal(3, Helpers.GetNextFreeId(blocks));
        }

        [Fact]
        public void NoFreeIdWhenAllOfOneTo127AreTaken()
        {
            // With every id from 1 to 127 taken the result is -1.
            int[] ids = new int[127];
            for (int i = 0; i < 127; i++) ids[i] = i + 1;

            Assert.Equal(-1, Helpers.GetNextFreeId(Blocks(ids)));
        }

        [Fact]
        public void MovesSwapWithTheNeighbourAndStopAtTheEnds()
        {
            ObservableCollection<object> blocks = Blocks(1, 2, 3);
            object first = blocks[0];

            // Each move returns the item's new index; at the first or last index it returns that
            // same index.
            Assert.Equal(1, Helpers.MoveMemberDown(blocks, 0));
            Assert.Same(first, blocks[1]);
            Assert.Equal(0, Helpers.MoveMemberUp(blocks, 1));
            Assert.Same(first, blocks[0]);
            Assert.Equal(0, Helpers.MoveMemberUp(blocks, 0));
            Assert.Equal(2, Helpers.MoveMemberDown(blocks, 2));
        }

        [Fact]
        public void RemovingAtAMissingPositionRemovesNothing()
        {
            ObservableCollection<object> blocks = Blocks(1, 2);

            // Index -1, what a failed lookup reports, removes nothing.
            Helpers.RemoveMember(blocks, -1);
            Assert.Equal(2, blocks.Count);
            Helpers.RemoveMember(blocks, 0);
            Assert.Equal(2, ((Receive_block)blocks[0]).Id);
        }
    }
}
