#!/usr/bin/env bash
# 替身：桌面客户端的替身。像登录后的客户端一样写登录状态文件 $AppData/Linkapp/LinkBoxLogStatus.xml
# （其中是服务器地址），然后以名为 LFSClient 的进程运行，直到被停止。
# 用法: AppData=目录 bash stubs/lfsclient.sh 服务器地址
set -e
dir="${AppData:?AppData 未设置}/Linkapp"
mkdir -p "$dir"
cat > "$dir/LinkBoxLogStatus.xml" <<XML
<?xml version="1.0" encoding="utf-8"?>
<LinkBoxLogStatus>
  <Server>$1</Server>
</LinkBoxLogStatus>
XML
cp /bin/sleep "$dir/LFSClient"
exec "$dir/LFSClient" infinity
