/*
 * Covers MultipleLabelInfoWrapper, which groups label infos of one paper size by material and by
 * design, and also the date preview converter. After Material or Design is changed, SyncMaterials
 * is called to refresh each material's Selected and Valid flags and the display name.
 */
using System;
using System.Linq;
using DYMO.CrossPlatform.Services.Wrappers;
using DYMO.DCDesktop.Mac.Converters;
using DYMO.LabelAPI;
using Xunit;

namespace DYMO.Tests.DCDesktopMac
{
    public class PaperDetailsTests
    {
        [Fact]
        public void MaterialsAreValidOnlyInTheDesignsThatComeInThem()
        {
            var yellow = new DYMOColor(1, 1, 0, 1);
            var size = new PaperInfo { Name = "1 x 2" };
            var paper = new LabelInfo { Name = "white paper", Material = "Paper", PaperInfo = size };
            var wrapper = new MultipleLabelInfoWrapper(paper);
            // Three infos yield two materials, listed as Paper then Durable in the order they
            // first appear.
            wrapper.AddLabelInfo(paper);
            wrapper.AddLabelInfo(new LabelInfo { Name = "white durable", Material = "Durable", PaperInfo = size });
            wrapper.AddLabelInfo(new LabelInfo { Name = "yellow paper", Material = "Paper", PaperInfo = size, BackgroundColor = yellow });

            // Materials[1] is Durable; the white design comes in it, so the display name becomes
            // "white durable".
            wrapper.Material = wrapper.Materials[1];
            wrapper.SyncMaterials();
            Assert.Equal("white durable", wrapper.DisplayName);
            Assert.Equal(new[] { "Paper", "Durable" }, wrapper.Materials.Select(m => m.Name));
            Assert.Equal(new[] { false, true }, wrapper.Materials.Select(m => m.Selected));

            // The yellow design has no durable label: paper is shown, and durable cannot be picked.
            wrapper.Design = wrapper.Designs.Last();
            // The yellow design is the last one added; it exists only in paper, so Durable is
            // marked invalid.
            wrapper.SyncMaterials();
            Assert.Equal("yellow paper", wrapper.DisplayName);
            Assert.Equal(new[] { true, false }, wrapper.Materials.Select(m => m.Valid));
            // Choosing the invalid material leaves the display name on the yellow paper label.
            wrapper.Material = wrapper.Materials[1];
            Assert.Equal("yellow paper", wrapper.DisplayName);
        }

        [Fact]
        public void DatePreviewShowsTheDateInTheObjectsFormat()
        {
            var date = new DateTimeObject { Format = EDateFormat.YearMonthDay, StaticDateTime = new DateTime(2024, 5, 1, 9, 5, 0) };

            // YearMonthDay gives zero-padded month and day: May 1 2024 becomes 2024-05-01.
            Assert.Equal("2024-05-01", new DateTimeToFormattedDateStringConverter(date).PropertyGetConverter(null));
        }
    }
}
