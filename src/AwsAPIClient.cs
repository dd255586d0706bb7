/*
 * Singleton MonoBehaviour that wraps an S3 client authenticated with Cognito identity credentials.
 * Start attaches the SDK to the game object, selects UnityWebRequest as the HTTP client and copies
 * the pool id, regions and bucket name from DataMigrationData. The credentials and the client are
 * created lazily and then cached, so they use those values only if first accessed after Start.
 * Each request runs asynchronously and reports through a callback.
 */
using System;
using System.IO;

using Amazon;
using Amazon.CognitoIdentity;
using Amazon.Runtime;
using Amazon.S3;
using Amazon.S3.Model;
using Amazon.Runtime.Internal;

public class AwsAPIClient : SingletonMonoBehaviour<AwsAPIClient>
{
    private string IdentityPoolId;
    private string S3BucketName;
    private string CognitoIdentityRegion = RegionEndpoint.USEast1.SystemName;		//適当。必ず置き換わる
    private string S3Region = RegionEndpoint.USEast1.SystemName;					//適当。必ず置き換わる
    /// <summary>
    /// Resolved on every read, but read only when the credentials or the client are first created.
    /// </summary>
    private RegionEndpoint _CognitoIdentityRegion
    {
        get { return RegionEndpoint.GetBySystemName(CognitoIdentityRegion); }
    }
    private RegionEndpoint _S3Region
    {
        get { return RegionEndpoint.GetBySystemName(S3Region); }
    }

    private IAmazonS3 _s3Client;
    private AWSCredentials _credentials;

    private AWSCredentials Credentials
    {
        get
        {
            // Created once; later changes to IdentityPoolId or the region do not reach the cached
            // credentials.
            if (_credentials == null)
                _credentials = new CognitoAWSCredentials(IdentityPoolId, _CognitoIdentityRegion);
            return _credentials;
        }
    }

    private IAmazonS3 Client
    {
        get
        {
            // The first access fixes the region and credentials for the lifetime of this
            // component.
            if (_s3Client == null)
            {
                _s3Client = new AmazonS3Client(Credentials, _S3Region);
            }
            return _s3Client;
        }
    }

    public enum AWSResult
    {
        SUCCESS = 0,
        FAILED = 1,
    }

    //というわけで -Start- でないと怒られた
    protected override void Start()
    {
        base.Start();
        Amazon.UnityInitializer.AttachToGameObject(this.gameObject);
        this.gameObject.AddComponent<CustomUnityMainThreadDispatcher>();
        AWSConfigs.HttpClient = AWSConfigs.HttpClientOption.UnityWebRequest;

        // Touching Client before these assignments would build it with a null pool id and the
        // us-east-1 default.
        IdentityPoolId =  DataMigrationData.IdentityPoolId;
        CognitoIdentityRegion = DataMigrationData.CognitoIdentityRegion;
        S3Region = DataMigrationData.S3Region;
        S3BucketName = DataMigrationData.S3BucketName;

    }

    /// <summary>
    /// CB gets null when the request fails, otherwise it runs only when the response carries a stream,
    /// and the whole object is buffered in memory.
    /// FileName is used as the key without URL encoding, unlike ValidateS3Data.
    /// </summary>
    public void GetObject(string FileName,Action<byte[]> CB)
    {
        Client.GetObjectAsync(S3BucketName, FileName, (responseObj) =>
        {
            var response = responseObj.Response;

            if (responseObj.Exception != null || response == null)
            {
                CB?.Invoke(null);
                return;
            }

            // If the response carries no stream, CB is never invoked.
            if (response.ResponseStream != null)
            {
                CB?.Invoke(ReadFully(response.ResponseStream));
            }
        });
    }

    /// <summary>
    /// Uploads to the BucketName argument, not to S3BucketName. The FileStream opens synchronously,
    /// so a missing file throws here before any request is made. CB gets SUCCESS whenever the
    /// response carries no exception.
    /// </summary>
    public void PostObject(string BucketName,string LocalFilePath,string FileName,Action<AWSResult> CB)
    {
        var FStream = new FileStream(LocalFilePath,FileMode.Open,FileAccess.Read,FileShare.Read);

        AWSConfigs.HttpClient = AWSConfigs.HttpClientOption.UnityWebRequest;
        var putRequest = new PutObjectRequest
        {
            BucketName = BucketName,
            Key = FileName,
            InputStream = FStream,
            CannedACL = S3CannedACL.Private,
        };

        Client.PutObjectAsync(putRequest, (responseObj) =>
        {

            if (responseObj.Exception == null)
            {
                CB?.Invoke(AWSResult.SUCCESS);
            }
            else
            {
                CB?.Invoke(AWSResult.FAILED);
            }
        });
    }

    public void ValidateS3Data(string FileName,Action<AWSResult,DateTime,long> CB)
    {
        AWSConfigs.HttpClient = AWSConfigs.HttpClientOption.UnityWebRequest;

        // On success CB gets the object's LastModified and content length; on failure it gets
        // default(DateTime) and 0.
        Client.GetObjectMetadataAsync(S3BucketName, GRUtil.GetUrlEncodedText(FileName), (responseObj) =>
        {
            if (responseObj.Exception == null)
            {
                CB?.Invoke(AWSResult.SUCCESS,responseObj.Response.LastModified,responseObj.Response.Headers.ContentLength);
            }
            else
            {
                CB?.Invoke(AWSResult.FAILED,default(DateTime),0);
            }
        });
    }

    private byte[] ReadFully(Stream input)
    {
        // Copies in 16 KB chunks until Read returns 0; for example, a 40 KB stream is read as 16,
        // 16 and 8 KB.
        byte[] buffer = new byte[16 * 1024];
        using (MemoryStream ms = new MemoryStream())
        {
            int read;
            while ((read = input.Read(buffer, 0, buffer.Length)) > 0)
            {
                ms.Write(buffer, 0, read);
            }
            return ms.ToArray();
        }
    }
}
