/*
 * Tests the static FilePreviewSupport helpers, which classify files by extension, name and state.
 * Also tests the static FilePreviewQueue, which orders, deduplicates and finishes preview jobs.
 * The support tests use a fresh temporary folder that Dispose deletes. The queue tests lock the
 * queue's SyncRoot, because every test in the process shares the same queue.
 */
using System;
using System.IO;
using System.Linq;
using Xunit;
using static TaldaLor.CityInterfaceAgent.FilePreviewQueue;
using static TaldaLor.CityInterfaceAgent.FilePreviewSupport;

namespace TaldaLor.CityInterfaceAgent.Tests;

public class FilePreviewSupportTests : IDisposable
{
    readonly string _dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "cia-" + Guid.NewGuid().ToString("N"))).FullName;

    public void Dispose() => Directory.Delete(_dir, true);

    [Fact]
    public void TypesTemporaryAndSupportedFiles()
    {
        // Extensions match without regard to case, and .csv counts as Excel. In "/x.doc/docx" the
        // file name is "docx", which has no extension, so the ".doc" in the folder name gives
        // Unknown.
        Assert.Equal(new[] { "Word", "Excel", "PowerPoint", "Image", "Pdf", "Wav", "Unknown", "Unknown" },
            new[] { "a.DOCX", "a.csv", "a.pptx", "a.Jpeg", "a.pdf", "a.wav", "a.txt", "/x.doc/docx" }.Select(f => GetPreviewType(f).ToString()));
        Assert.True(IsFileTemporary("/x/~$a.docx") && IsFileTemporary("/x/.a.docx"));
        // Only the file name is checked: a leading "." on a folder, or "~$" in the middle of a
        // name, does not make a file temporary.
        Assert.False(IsFileTemporary("/.x/a~$.docx"));
        // .jpg counts with or without image compression (the registry settings are shared, so not changed here).
        Assert.True(IsFileSupported("/x/a.JPG"));
        // A name ending in _civbak is refused even though it is a .jpg, and .txt is not a preview
        // type at all.
        Assert.False(IsFileSupported("/x/a_civbak.jpg") || IsFileSupported("/x/a.txt"));
    }

    [Fact]
    public void InUseEmptyAndValidFiles()
    {
        string full = Path.Combine(_dir, "a.jpg"), empty = Path.Combine(_dir, "b.jpg"), missing = Path.Combine(_dir, "c.jpg"), temp = Path.Combine(_dir, "~$a.jpg");
        File.WriteAllText(full, "x");
        File.WriteAllText(temp, "x");
        File.WriteAllText(empty, "");

        Assert.False(IsFileInUse(full));
        // A file that does not exist reports as in use, so it is never taken as ready.
        Assert.True(IsFileInUse(missing));
        Assert.True(IsFileEmpty(empty));
        Assert.False(IsFileEmpty(full));
        // IsFileEmpty does no existence check of its own; reading the length of a missing file
        // throws.
        Assert.Throws<FileNotFoundException>(() => IsFileEmpty(missing));
        Assert.True(IsFileValid(full));
        // A missing file counts as in use, before its length would be read.
        Assert.False(IsFileValid(empty) || IsFileValid(missing) || IsFileValid(temp));
    }
}

public class FilePreviewQueueTests
{
    // The queue is static: each test holds its lock and first takes out whatever is left.
    static void Drain()
    {
        FilePreviewState s;
        while ((s = Begin()) != null) Fail(s);
    }

    [Fact]
    public void PriorityItemsRunFirst()
    {
        lock (SyncRoot)
        {
            Drain();
            var a = Add("/q/a.doc", "/q/a.pdf");
            var b = Add("/q/b.doc", "/q/b.pdf");
            var c = Add("/q/c.doc", "/q/c.pdf");
            // Jump moves c to the front once. A second Jump, or a Jump after c has begun, returns
            // false. The run order becomes c, a, b.
            Assert.True(Jump(c));
            Assert.False(Jump(c));
            Assert.Same(c, Begin());
            Assert.False(Jump(c));
            Assert.Same(a, Begin());
            Assert.Same(b, Begin());
            Assert.Null(Begin());
        }
    }

    [Fact]
    public void DedupeDoneAndFail()
    {
        lock (SyncRoot)
        {
            Drain();
            string file = "/q/a.docx", preview = "/q/a.pdf";
            Assert.True(AddNew(file, preview));
            // Duplicates are found without regard to case on both paths: the existing item comes
            // back and isNew is false.
            var a = Add(file.ToUpper(), preview.ToUpper(), out bool isNew);
            Assert.False(isNew);
            // The same source with another preview path counts as a separate item.
            Assert.True(AddNew(file, "/q/a.png"));
            Assert.Same(a, Begin());
            // An item that has begun but is not done still deduplicates: Add returns the same
            // instance.
            Assert.Same(a, Add(file, preview));
            Done(a);
            Assert.True(IsDone(a));
            // Done items are not deduplicated against; failed ones are dropped.
            Assert.True(AddNew(file, preview));
            Drain();
            var b = Add(file, preview);
            Assert.Same(b, Begin());
            Fail(b);
            // Done after Fail does not mark the item done, and the failed item no longer blocks a
            // new Add.
            Done(b);
            Assert.False(IsDone(b));
            Assert.True(AddNew(file, preview));
            Drain();
        }
    }
}
