/*
 * Obtains credentials for the role attached to the host instance by chaining three worker tasks:
 * fetch the role name, fetch that role's content, then turn it into resource data. Each step runs
 * through WorkerPool.TryExecute and throws with the task's error code on failure, so Load either
 * fills every credential field or leaves them untouched. Nothing is persisted: serialization
 * yields an empty string and deserialization ignores its input.
 */
using cylelin.lib;
using System;
using System.Collections.Generic;

internal sealed class Ec2RoleCredentialSource : RefreshableCredentials
{
    public override AccountType AccountKind
    {
        get
        {
            return AccountType.Ec2Role;
        }
    }

    public override void Load()
    {
        ResourceData resourceData = this.FetchRoleData();
        this.accessKey = resourceData.AccessKeyId;
        this.secretKey = resourceData.SecretAccessKey;
        this.Region = resourceData.Region;
        this.expiration = resourceData.Expiration;
    }

    private ResourceData FetchRoleData()
    {
        string text = this.FetchRoleName();
        // FetchRoleContent runs before the task is constructed, and the role name is passed again
        // alongside the fetched content.
        ResourceFetchTask task = new ResourceFetchTask(this.FetchRoleContent(text), text);
        if (!WorkerPool.TryExecute(task))
        {
            throw new Exception(string.Concat(new string[]
            {
                "Could not load the IAM role data. Error code: ",
                task.ErrorCode.ToString(),
                ". Please check that an AWS Account is attached to the instance on which the S3 Browser CLI is running and the",
                " role data is available in the instance metadata: curl http://169.254.169.254/latest/meta-data/iam/security-credentials/"
            }));
        }
        return task.Data;
    }

    private string FetchRoleContent(string roleName)
    {
        UrlFetchTask task = new UrlFetchTask(roleName);
        if (!WorkerPool.TryExecute(task))
        {
            throw new Exception("Could not fetch the role credentials. Error code: " + task.ErrorCode.ToString() + ". Please check that an AWS Account is attached to the instance on which the S3 Browser CLI is running and the role data is available in the instance metadata: curl http://169.254.169.254/latest/meta-data/iam/security-credentials/[role name]");
        }
        return task.Content;
    }

    private string FetchRoleName()
    {
        // The account kind's numeric enum value is the task's input, and its Version property
        // carries the role name back.
        VersionFetchTask task = new VersionFetchTask((uint)this.AccountKind);
        if (!WorkerPool.TryExecute(task))
        {
            throw new Exception("Could not fetch the role name. Error code: " + task.ErrorCode.ToString() + ". Please check that an AWS Account is attached to the instance on which the S3 Browser CLI is running.");
        }
        return task.Version;
    }

    protected override string Serialize()
    {
        return string.Empty;
    }

    protected override void Deserialize(string data)
    {
    }

    protected override void FillDictionary(Dictionary<string, object> values, bool full)
    {
    }
}
