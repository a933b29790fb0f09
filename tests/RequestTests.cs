using System;
using System.Net;
using System.Text;
using System.Threading.Tasks;
using cylelin.lib;
using Xunit;
using static Cli;

public class RequestTests
{
    private static CompatibleProvider Account(string host, S3AddressingModel model)
    {
        var account = (CompatibleProvider)AccountBase.Create(AccountType.Compatible);
        account.CompatibleHost = host;
        account.ConstantTable = false;
        account.AddressingModel = model;
        return account;
    }

    [Fact]
    public void TheBucketGoesInThePathOrInTheHostAndTheKeyFollows()
    {
        var job = new PagedFetchCommand("photos") { ObjectKey = "a-b/c.txt", Account = Account("s3.example.test", S3AddressingModel.Path) };
        Assert.Equal("http://s3.example.test/photos/a-b/c.txt", job.BuildUri().OriginalString);
        job.Account = Account("s3.example.test", S3AddressingModel.VirtualHost);
        Assert.Equal("http://photos.s3.example.test/a-b/c.txt", job.BuildUri().OriginalString);
        job.Account = Account("S3.Example.Test", S3AddressingModel.VirtualHost);
        Assert.StartsWith("http://S3.Example.Test/photos/", job.BuildUri().OriginalString);
    }

    [Fact]
    public void ARequestWithoutABodySignsTheHashOfNothing()
    {
        Assert.Equal(HexCodec.ToHexString(System.Security.Cryptography.SHA256.Create().ComputeHash(new byte[0])), JobBase.EmptyPayloadHash);
    }

    [Fact]
    public void TheQueryIsSortedWithBareSubResources()
    {
        var job = new PagedFetchCommand("photos") { Account = Account("h.test", S3AddressingModel.Path) };
        job.SetParameter("z", "v");
        job.SetSubresource("acl");
        job.SetParameter("m", "1");
        job.RemoveParameter("m");
        Assert.Equal("http://h.test/photos?acl&z=v", job.BuildUri().OriginalString);
    }

    [Fact]
    public void APageGivesItsEntriesItsFoldersAndTheCursorOfTheNext()
    {
        var state = FetchState.Parse("<r><" + T(66237) + ">true</" + T(66237) + "><" + T(42321) + ">next</" + T(42321) + ">"
            + "<" + T(66209) + "><" + T(67419) + ">a.txt</" + T(67419) + "><" + T(67329) + ">5</" + T(67329) + "></" + T(66209) + ">"
            + "<" + T(42316) + "><" + T(67419) + ">dir/</" + T(67419) + "></" + T(42316) + "></r>");
        Assert.True(state.IsTruncated);
        Assert.True(state.UsesContinuation);
        Assert.Equal("next", state.Cursor);
        Assert.Equal(new[] { "a.txt", "dir/" }, Array.ConvertAll(state.Items, item => item.Key));
        Assert.Equal(5L, state.Items[0].Revision);
        Assert.Null(FetchState.Parse("<r/>").Cursor);
        Assert.Equal("m2", PageResult.Parse("<r><" + T(57885) + ">m2</" + T(57885) + "></r>").NextMarker);
    }

    [Fact]
    public void AFailedReplyGivesItsCodeAndMessageOrItsStatus()
    {
        var listener = new HttpListener();
        int port = new Random().Next(20000, 40000);
        listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
        listener.Start();
        try
        {
            Task.Run(() =>
            {
                for (int i = 0; i < 2; i++)
                {
                    var context = listener.GetContext();
                    context.Response.StatusCode = 404;
                    byte[] body = Encoding.UTF8.GetBytes(i == 0 ? "<e><" + T(48047) + ">NoBucket</" + T(48047) + "><" + T(48058) + ">gone</" + T(48058) + "></e>" : string.Empty);
                    context.Response.OutputStream.Write(body, 0, body.Length);
                    context.Response.Close();
                }
            });
            var job = new PagedFetchCommand("photos") { Account = Account("127.0.0.1:" + port, S3AddressingModel.Path) };
            Assert.Throws<WebException>(() => job.GetText());
            Assert.Equal("NoBucket", job.ErrorCode);
            Assert.Equal("gone", job.ErrorMessage);
            var bare = new PagedFetchCommand("photos") { Account = job.Account };
            Assert.Throws<WebException>(() => bare.GetText());
            Assert.Equal("404", bare.ErrorCode);
        }
        finally
        {
            listener.Stop();
        }
    }
}
