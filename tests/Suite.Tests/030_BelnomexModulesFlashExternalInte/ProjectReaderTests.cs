/*
 * Feeds XML strings to ProjectReaderFactory.Create and checks what the returned reader reports.
 * The first test reads a full photobook through IProjectPageReader. The second checks the values
 * given when elements or attributes are missing.
 */
using System;
using Belnomex.Modules.Flash.ExternalInterface.Readers;
using Xunit;

namespace Suite.Tests.P030
{
    public class ProjectReaderTests
    {
        [Fact]
        public void PhotobookProjectIsReadThroughTheFactory()
        {
            // A photobook with two pages, a theme, and photo and background elements that name the
            // same a.jpg twice and one {library} file.
            var reader = (IProjectPageReader)ProjectReaderFactory.Create(
                "<photobook:photobook xmlns:photobook='urn:pb' xmlns:collage='urn:c' productId='PB-20' plu='123456' quantity='3'>" +
                "<photobook:state themeUrl='themes/wedding.xml'/>" +
                "<photobook:page><collage:photoElement fileName='a.jpg'/><collage:photoElement fileName='{library}clip.png'/></photobook:page>" +
                "<photobook:page><collage:backgroundElement fileName='b.jpg'/><collage:photoElement fileName='a.jpg'/></photobook:page>" +
                "</photobook:photobook>");

            Assert.Equal("PB-20", reader.ProductId);
            Assert.Equal("123456", reader.ProductPlu);
            Assert.Equal("themes/wedding.xml", reader.ThemeUrl);
            Assert.Equal(2, reader.Pages);
            // The quantity attribute '3' comes back as the unsigned value 3.
            Assert.Equal(3u, reader.Quantity);
            // a.jpg is expected once although it occurs twice, the {library} entry is expected to
            // be left out, and the background b.jpg is expected to be listed.
            Assert.Equal(new[] { "a.jpg", "b.jpg" }, reader.Photos);
        }

        [Fact]
        public void MissingElementsAnswerAsTheReadersSay()
        {
            var photobook = (IProjectPageReader)ProjectReaderFactory.Create("<photobook:photobook xmlns:photobook='urn:pb' productId='P'/>");
            Assert.Null(photobook.ThemeUrl);
            Assert.Equal(0, photobook.Pages);
            // Without a quantity attribute a photobook is expected to report 1, and without pages,
            // empty photos and a null autofill list.
            Assert.Equal(1u, photobook.Quantity);
            Assert.Empty(photobook.Photos);
            Assert.Null(photobook.AutofillPhotos);

            // A recovery document without object/project: no product id, and Quantity fails.
            var recovery = ProjectReaderFactory.Create("<object/>");
            Assert.Null(recovery.ProductId);
            Assert.Throws<NullReferenceException>(() => recovery.Quantity);
        }
    }
}
